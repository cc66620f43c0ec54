/*
 * Routes parameterless game messages to listeners through a private singleton that maps each
 * message to one multicast Action. AddListener creates or extends a message's entry, and Publish
 * invokes all callbacks chained for that message in the order they were added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageCentral
{

  private static MessageCentral ins = new MessageCentral();

  Dictionary<GameMessages, Action> listeners;

  private MessageCentral()
  {
    listeners = new Dictionary<GameMessages, Action>();
  }

  public static void Init()
  {
  }

  public static void AddListener(GameMessages message, Action function)
  {
    if(!ins.listeners.ContainsKey(message))
    {
      ins.listeners.Add(message, function);
    }
    else
    {
      // Later subscriptions are combined onto the existing delegate rather than replacing it.
      ins.listeners[message] += function;
    }
  }

  public static void Publish(GameMessages message)
  {
    // A message that nobody has subscribed to is ignored.
    if (ins.listeners.ContainsKey(message))
    {
      ins.listeners[message]();
    }
  }
} 
