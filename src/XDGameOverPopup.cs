/*
 * Game-over panel whose buttons reset the game, share, or load the menu scene, with its visibility
 * switched through static Display and Hide. Start records this GameObject as the static instance,
 * installs a logging stub if no reset callback was set, and hooks each button's down callback.
 * Display and Hide have no instance to act on until Start has run.
 */
using UnityEngine;

public class XDGameOverPopup : MonoBehaviour
{

    public delegate void ResetGameCallback();

    /// <summary>
    /// Static so game code can set it before or after the popup starts; Start only fills it when it
    /// is still null.
    /// </summary>
    public static ResetGameCallback _reset_game_callback = null;

    private static GameObject _gameobject_instance;

    private int _attempts = 0;

    public string _menu_scene_name = "MainMenu";

    //Just for quick ref
    public GameObject _play_again_button;
    public GameObject _share_score_button;
    public GameObject _main_menu_button;

    void Start()
    {
        _gameobject_instance = this.gameObject;

        if (_reset_game_callback == null)
        {
            _reset_game_callback = new ResetGameCallback(ResetGameStub);
        }

        if (_play_again_button != null)
        {
            XDButton play_again_button = _play_again_button.GetComponent<XDButton>();

            if (play_again_button != null)
            {
                play_again_button.SetDownCallback(OnPlayAgainPress);
            }

            // The panel is hidden here only when a play-again button is assigned, which happens
            // after the static instance is recorded.
            Hide();
        }

        if (_share_score_button != null)
        {
            XDButton share_score_button = _share_score_button.GetComponent<XDButton>();

            if (share_score_button != null)
            {
                share_score_button.SetDownCallback(OnShareScorePress);
            }
        }

        if (_main_menu_button != null)
        {
            XDButton main_menu_button = _main_menu_button.GetComponent<XDButton>();

            if (main_menu_button != null)
            {
                main_menu_button.SetDownCallback(OnMainMenuPress);
            }
        }
    }

    private void OnEnable()
    {
    }

    public void OnPlayAgainPress()
    {
        _reset_game_callback();
    }

    public void OnShareScorePress()
    {
    }

    public void OnMainMenuPress()
    {
        Application.LoadLevel(_menu_scene_name);
    }

    private void ResetGameStub()
    {
        XDOnScreenDebug.Log("In Reset game stub - Reset game callback was not set (See XDGameOverPopup.cs)", 10.0f);
    }

    //static methods to toggle the visibility of game over popup
    public static void Display()
    {
        _gameobject_instance.SetActive(true);
    }

    public static void Hide()
    {
        _gameobject_instance.SetActive(false);
    }
}
