/*
 * A Car subtype that adds no members or overrides.
 */
using UnityEngine;

public class Missile : Car {
}
