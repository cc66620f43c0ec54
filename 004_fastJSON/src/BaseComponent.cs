/*
 * Abstract base that requires subclasses to implement per-frame and fixed-step update hooks.
 */
using UnityEngine;

public abstract class BaseComponent {
    public abstract void Update();
    public abstract void FixedUpdate();
    protected BaseComponent()
    {
    }
}
