/*
 * Every method has an empty body, so a call to send, repeat or cancel a notification does nothing
 * and returns at once.
 */
using UnityEngine;

class LocalNotification
{
  public static void SendNotification(int id, long delay, string title, string message, bool sound = true, bool vibrate = true, bool lights = true)
  {
      //do nothing
  }

  public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, bool sound = true, bool vibrate = true, bool lights = true)
  {
     //do nothing
  }

  public static void CancelNotification(int id)
  {
     //do nothing
  }
}
