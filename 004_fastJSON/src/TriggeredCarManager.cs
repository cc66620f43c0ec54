/*
 * Keeps the triggered injections from a fixed set of vehicle types that report themselves valid,
 * calls InitChallenge on each one once, and passes every Update on to each of them in the order
 * they were added.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggeredCarManager
{
  List<TriggeredInjection> injections;

  public TriggeredCarManager() {
    injections = new List<TriggeredInjection> ();
    AddIfValid(TNTCar.triggeredInjection);
    AddIfValid(Police.triggeredInjection);
    AddIfValid(TimeDelorean.triggeredInjection);
    AddIfValid(Ambulance.triggeredInjection);
    AddIfValid(Angelmobile.triggeredInjection);
    AddIfValid(DevilMobile.triggeredInjection);
    AddIfValid(BankTruck.triggeredInjection);

    injections.ForEach(it => it.InitChallenge());
  }

  private void AddIfValid(TriggeredInjection t) {
    if (t.IsValid()) {
      injections.Add(t);
    }
  }

  public void Update(float dt) {
    foreach (var trigger in injections) {
      trigger.Update();
    }
  }
}
