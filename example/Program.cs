/*
 * Reads an optional XR device name and controller type from the arguments and builds the example
 * scene with them. It runs one frame and prints the state. It then reads commands from standard
 * input one line at a time. Each line is split into words and dispatched by its first word and
 * argument count. A valid command drives the scene and is followed by a state line; an invalid one
 * prints the usage and no state. The loop ends at end of input with exit code 0.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the example scene for the XR device and the preferred controller given as
/// arguments, then reads one command a line from standard input and prints the state after each.
/// </summary>
public static class Program
{
  const string USAGE = "usage: look X Y Z | press | release | key NAME | frames N | toggle | movie | undo";

  public static int Main(string[] args)
  {
    string strDevice = args.Length > 0 ? args[0] : "none";
    MvPlatform.ControllerType nControllerType = MvPlatform.ControllerType.None;
    // The parse ignores case, and as with any Enum.TryParse a numeric string is also accepted.
    if (args.Length > 1 && !Enum.TryParse(args[1], true, out nControllerType))
    {
      Console.Error.WriteLine("arguments: [none|cardboard|daydream|OpenVR] [None|Daydream|VIVE]");
      return 2;
    }

    // "none" becomes an empty device name, which MvPlatform maps to VRType.None.
    MvGvrExampleScene scene = new MvGvrExampleScene(strDevice == "none" ? string.Empty : strDevice, nControllerType);
    // The first frame, as Unity runs it after loading the scene.
    scene.Frames(1);
    PrintState(scene);

    string strLine;
    while ((strLine = Console.ReadLine()) != null)
    {
      // A null separator splits on any whitespace, and empty entries are dropped, so a blank line
      // yields no words.
      string[] arWords = strLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
      if (arWords.Length == 0)
      {
        continue;
      }
      if (!RunCommand(scene, arWords))
      {
        Console.WriteLine(USAGE);
        continue;
      }
      PrintState(scene);
    }
    return 0;
  }

  static bool RunCommand(MvGvrExampleScene scene, string[] arWords)
  {
    float x, y, z;
    int nFrames;
    KeyCode nKeyCode;
    // The key joins the command word with its argument count, for example "look 1 2 3" gives "look
    // 3". A wrong count or different case falls to default and prints the usage.
    switch (arWords[0] + " " + (arWords.Length - 1))
    {
    case "look 3":
      if (!ParseFloat(arWords[1], out x) || !ParseFloat(arWords[2], out y) || !ParseFloat(arWords[3], out z))
      {
        return false;
      }
      scene.Look(new Vector3(x, y, z));
      return true;
    case "press 0":
      scene.Press();
      return true;
    case "release 0":
      scene.Release();
      return true;
    case "key 1":
      if (!Enum.TryParse(arWords[1], true, out nKeyCode))
      {
        return false;
      }
      scene.Key(nKeyCode);
      return true;
    case "frames 1":
      // A count of 0 is accepted and just prints the state again.
      if (!int.TryParse(arWords[1], out nFrames) || nFrames < 0)
      {
        return false;
      }
      scene.Frames(nFrames);
      return true;
    case "toggle 0":
      // Only sets the flag; no frame runs, so the printed state is from before any frame has seen
      // it.
      scene.m_mvGvrPlayer.m_bTogleMode = true;
      return true;
    case "movie 0":
      scene.m_inputActivator.m_demoForMakingMovieInUnityEditor = !scene.m_inputActivator.m_demoForMakingMovieInUnityEditor;
      return true;
    case "undo 0":
      // Runs at once without a frame; with no recorded action nothing happens.
      MvGvrActionManager.Instance().UnwindLatestAction();
      return true;
    default:
      return false;
    }
  }

  static bool ParseFloat(string str, out float f)
  {
    // Invariant culture, so "1.5" parses on any system locale and "1,5" is rejected.
    return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
  }

  static void PrintState(MvGvrExampleScene scene)
  {
    MvGvrPlayer mvGvrPlayer = scene.m_mvGvrPlayer;
    // Mouse is the fallback whenever gaze mode is off and the controller mode object is inactive.
    string strMode = mvGvrPlayer.IsGazeOnlyMode() ? "gaze" : mvGvrPlayer.m_goControllerMode.activeSelf ? "controller" : "mouse";
    // "as" gives null when the active reticle is not a MvGvrReticlePointer_Controller, which
    // prints "none".
    MvGvrReticlePointer_Controller reticle = mvGvrPlayer.GetActiveReticle() as MvGvrReticlePointer_Controller;
    Console.WriteLine("mode=" + strMode
      + " controller=" + MvPlatform.Instance().GetControllerType()
      + " events=" + (scene.m_goGvrEventSystem.activeSelf ? "on" : "off")
      + " reticle=" + (reticle != null ? reticle.m_nMvGvrReticleState.ToString() : "none")
      + " teleport=" + (scene.m_mvGvrTeleport.IsTeleportAllowed() ? "allowed" : "disallowed")
      + " roller=" + scene.m_mvGvrRoller.GetValue()
      + " player=" + mvGvrPlayer.transform.position
      + " teleports=" + scene.m_mvGvrTeleport.GetNofTeleportsTillNow()
      + " cursor=" + (Cursor.visible ? "visible" : "hidden") + "/" + (Screen.lockCursor ? "locked" : "free"));
  }
}
