/*
 * Scores a run as seconds elapsed times _score_per_second plus points added by events, and shows
 * the score on a TextMesh each frame. The state is static, so Reset, AddScore, StopScoreing and
 * GetScore act on one shared run. GetScore needs the first instance to have started.
 */
using UnityEngine;

public class XDScoreCounter : MonoBehaviour 
{

    //points per second
    public int _score_per_second = 1;

    private static float _start_scoreing_time = 0;
    private static float _end_scoreing_time = 0;
    private static int _events_score = 0;

    private TextMesh _text_mesh;

    private static XDScoreCounter _instance = null;
    
    //Call this to start scoreing
	void Start () 
    {
        _text_mesh = this.gameObject.GetComponent<TextMesh>();

        _start_scoreing_time = Time.time;
        _events_score = 0;
        _end_scoreing_time = -1;

        if(_instance == null)
        {
            _instance = this;
        }
	}

    void Update()
    {
        if(_text_mesh != null)
        {
            _text_mesh.text = "Score: " + GetScore();
        }
    }

    //resets the scoring
    public static void Reset()
    {
        _start_scoreing_time = Time.time;
        _events_score = 0;
        _end_scoreing_time = -1;
    }

    //Adds score to internal score counter
    public static void AddScore(int score)
    {
        _events_score += score;
    }

    public static int GetScore()
    {
        // A negative end time means scoring is still running; for example, 12.5 seconds elapsed at
        // 2 per second plus 5 event points gives (int)(25 + 5) = 30.
        if(_end_scoreing_time < 0)
        {
            return (int)(((Time.time - _start_scoreing_time) * _instance._score_per_second) + _events_score);
        }
        else
        {
            return (int)(((_end_scoreing_time - _start_scoreing_time) * _instance._score_per_second) + _events_score);
        }
    }

    public static void StopScoreing()
    {
        _end_scoreing_time = Time.time;
    }

}
