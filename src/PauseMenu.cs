/*
 * Pressing Cancel pauses the game: it saves Time.timeScale, sets it to zero and pushes the main
 * menu onto a stack of menu objects. Only the top of the stack is active. Popping reveals the menu
 * below, and popping the last one restores the saved timescale. PushHighScoreMenu enters the same
 * paused state to show the high score list, and stacks the name entry menu above it when
 * Highscores reports that the pending score qualifies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{

    public GameObject MainMenu;
    public GameObject HighScoreMenu;
    public GameObject EnterNameMenu;

    private bool paused = false;
    private float paused_timescale;

    // ItemMenu Logic
    private Stack<GameObject> menuStack = new Stack<GameObject>();

    /// <summary>
    /// Set by Start; a second PauseMenu throws.
    /// </summary>
    public static PauseMenu Instance = null;

    public bool IsStackEmpty()
    {
        return (menuStack.Count == 0);
    }

	void Start ()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            throw new ApplicationException("PauseMenu should be singleton");
        }
	}
	
	void Update ()
    {	
        // Pop Pause/Unpause menu if the start button was pressed
        if (Input.GetButtonDown("Cancel"))
        {
            // While paused, Cancel pops one menu level rather than unpausing outright.
            if (!paused)
            {
                paused = true;
                // Saved so that resuming restores whatever timescale was running, not just 1.
                paused_timescale = Time.timeScale;
                Time.timeScale = 0.0f;
                PushMenu(MainMenu);
            }
            else
            {
                PopMenu();
            }
        }
	}

    public void PushMenu(GameObject menu)
    {
        // Hide the previous top menu
        if (menuStack.Count > 0)
        {
            // Hidden rather than removed: the menu stays on the stack, and PopMenu shows it again.
            menuStack.Peek().SetActive(false);
        }

        // Show the new top menu
        menu.SetActive(true);
        menuStack.Push(menu);
    }

    public void PopMenu()
    {
        if (menuStack.Count > 0)
        {
            // Hide the current menu
            menuStack.Peek().SetActive(false);
            menuStack.Pop();

            if (menuStack.Count > 0)
            {
                // If there is new menu on the stack, show it.
                menuStack.Peek().SetActive(true);
            }
            else
            {
                // Resume game if no other menus are active
                Time.timeScale = paused_timescale;
                paused = false;
            }
        }
    }

    public void PushHighScoreMenu()
    {
        paused = true;
        paused_timescale = Time.timeScale;
        Time.timeScale = 0.0f;
        PushMenu(HighScoreMenu);
        // The name entry menu sits above the score list, so popping it returns to the list.
        if (Highscores.Instance.IsHighScore(Highscores.Instance.NextHighScore))
        {
            PushMenu(EnterNameMenu);
        }
    }
}
