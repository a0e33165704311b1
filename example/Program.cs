using System;
using UnityEngine;

/// <summary>
/// Plays one short session: the logo, the home page, the level select, then the forest level, where
/// the baby dragon hatches, walks right and left, is tapped, is dragged up and dropped, lands and walks again.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start(Console.WriteLine);
        Application.LoadLevel(Scenes.Logo);
        Host.Run(3f);

        Host.Tap(GameObject.Find("Button"));
        Host.Run(2f);

        Host.Tap(GameObject.Find("Mountain"));
        Host.Run(1.5f);
        Host.Tap(GameObject.Find("Forest"));
        // The run's first forest opens with the baby hatching; then it is the player's.
        Host.Run(4.5f);

        GameObject dragon = GameObject.FindGameObjectWithTag("Player");
        GameObject ground = GameObject.Find("Ground");
        Vector2 onDragon = Camera.main.WorldToScreenPoint(dragon.transform.position);
        Vector2 right = onDragon + new Vector2(200f, 0f);
        Host.FingerDown(dragon, right, ground);
        Host.Run(1f);
        Host.FingerUp(dragon, right);
        Host.Run(1.5f);

        Vector2 left = (Vector2)Camera.main.WorldToScreenPoint(dragon.transform.position) - new Vector2(200f, 0f);
        Host.FingerDown(dragon, left, ground);
        Host.Run(1f);
        Host.FingerUp(dragon, left);
        Host.Run(1.5f);

        Host.Tap(dragon);
        Host.Run(0.5f);
        Host.Drag(dragon, new Vector2(0f, 400f), 10);
        Host.Run(1.5f);

        right = (Vector2)Camera.main.WorldToScreenPoint(dragon.transform.position) + new Vector2(200f, 0f);
        Host.FingerDown(dragon, right, ground);
        Host.Run(1f);
        Host.FingerUp(dragon, right);
        Host.Run(1.5f);
    }
}
