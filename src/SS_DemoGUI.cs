/*
 * Serves as the abstract base for demo scene screens. Each time a scene loads it raises the target
 * frame rate, keeps the screen awake and starts a fade from black. On destroy it puts the system
 * sleep setting back. Escape starts a fade to black and passes along a callback that loads the
 * SS_Menu scene. Menu or Return toggles the protected visible flag that subclasses can read to
 * show or hide their controls.
 */
using System;

using UnityEngine;


/// <summary>
/// Base class for the GUI screen of each demo scene.
/// </summary>
/// <remarks>
/// Also performs some common setup functionality for the demo scenes that doesn't fit on the target particle system,
/// such as enforcing the target frame rate.
/// </remarks>

public abstract class SS_DemoGUI : MonoBehaviour
{
  public Texture2D Logo;


  /// <summary>
  /// The visibility status of all controls and labels on screen.
  /// </summary>
  protected bool visible = true;

  #region MonoBehaviour messages

  /// <summary>
  /// Called when each demo Scene is completely loaded.
  /// </summary>
  /// <param name="level">The index of the newly loaded Scene. 
  /// Ignored in favor of just setting our frame rate and sleep timeout for every demo Scene, since we want 
  /// the same values for all.</param>

  protected virtual void OnLevelWasLoaded( int level )
  {
    // For the purposes of these demos we want all scenes to run at the
    // highest possible frame rate.
    Application.targetFrameRate = 10000;


    // Ensure that the screen doesn't turn off due to inactivity while we're
    // at it. You usually don't want this for games either.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    // This component will exist during all demos.

    SS_CameraFade.StartAlphaFade( Color.black, true, 0.50f, 0.50f );
  }

  /// <summary>
  /// Called before the GameObject is destroyed.
  /// </summary>

  protected virtual void OnDestroy()
  {
    // Don't permanently change the sleep timeout from within a demo scene,
    // set it back to the standard value.
    Screen.sleepTimeout = SleepTimeout.SystemSetting;
  }

  /// <summary>
  /// Called before the first Update of the object's lifetime.
  /// </summary>
  protected virtual void Start()
  {
    // Turning off useGUILayout skips Unity's layout pass in OnGUI, so subclasses have to draw with
    // explicit-rectangle GUI calls rather than GUILayout.
    useGUILayout = false;
  }

  /// <summary>
  /// Called on each frame update.
  /// </summary>
  protected virtual void Update()
  {
    // On devices with a back button, fade out and return to the menu.
    if ( Input.GetKeyDown( KeyCode.Escape ) )
    {
      // The scene load is wrapped in an Action and passed to the fade instead of being called
      // here.
      Action act = () => Application.LoadLevel( "SS_Menu" );

      SS_CameraFade.StartAlphaFade( Color.black, false, 0.5f, 0f, act );
    }

    if ( Input.GetKeyDown( KeyCode.Menu ) || Input.GetKeyDown( KeyCode.Return ) )
    {
      visible = !visible;
    }
  }
  #endregion
}
