using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows score along a bar from anchorZero to anchor3Stars, scaled so the third goal sits at the
/// far end.
/// </summary>
public class StarBar : MonoBehaviour 
{
    private static StarBar ins;

    public Transform character;
    public Transform anchorZero;        // position of 0
    public Transform anchor3Stars;      // position of max score needed for 3 stars

    public Transform[] transformGoals;  // positions of goals 1, 2, 3

    public GameObject prefabEventPoint;
    private List<EventPoint> eventPoints;               // original points, in score value
    private List<GameObject> eventPointsSprites;      // actual dots in the bar

    public Camera guiCamera;
    public Camera mainCamera;

    public GameObject[] sfxGoals;       // small sfx objects under the positions of goals, for when we pass the score goals

    private int[] stars;                // original values in score
    private float targetAmount;         // target value for bar position
    private float amount;               // current value for bar position
    private int oldScore;
    private Challenge challenge;
    public float characterSpeed = 0.05f;
    public float eventPointSize = 1f;

    void Awake()
    {
        ins = this;
    }

	void Start()
    {
	    
	}

    public static void Hide()
    {
        ins.gameObject.SetActive(false);
    }

    public static void Show()
    {
        if(GameSetup.playMode == Mode.Infinite)
        {
            return;
        }

        ins.gameObject.SetActive(true);
    }

    /// <summary>
    /// Event dots are hidden only when the score equals their value exactly, so a jump past a value
    /// leaves that dot visible.
    /// </summary>
    public static void StaticUpdate(int newScore)
    {
        if (GameSetup.playMode == Mode.Infinite)
        {
            return;
        }

        if(newScore != ins.oldScore)
        {
            ins.oldScore = newScore;
            ins.targetAmount = newScore;

            for(int i=0; i<ins.eventPoints.Count; i++)
            {
                if(ins.eventPoints[i].score == newScore)
                {
                    ins.eventPointsSprites[i].SetActive(false);
                }
            }
        }
    }

	void Update()
    {
        if(amount != targetAmount)
        {
            // Eases a fraction of the remaining gap each frame; with speed 0.05 and a gap of 100
            // the first step is 5, so the snap below is needed to finish.
            amount = Mathf.Lerp(amount, targetAmount, characterSpeed);
            if(Mathf.Approximately(targetAmount, amount))
            {
                amount = targetAmount;
            }

            // Fraction of the bar; with goals {20, 50, 60} a score of 30 gives 0.5. Scores above
            // stars[2] go past the end.
            float backHere = amount / (float)stars[2];

            character.position = anchorZero.position + (anchor3Stars.position - anchorZero.position) * backHere;

            for (int i = 0; i < 3; i++)
            {
                // Fires only when the rounded value lands exactly on a goal, once per goal, since
                // the effect object stays active after that.
                if (Mathf.Round(amount) == stars[i] && !sfxGoals[i].activeSelf)
                {
                    sfxGoals[i].SetActive(true);
                    SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.starRevealInGame, 0.4f);
                }
            }
        }
	}

    /// <summary>
    /// Needs at least three goals, and stars[2] non-zero, or the placements divide by zero.
    /// </summary>
    public static void Initialize(Challenge chal)
    {
        if(GameSetup.playMode == Mode.Infinite)
        {
            ins.gameObject.SetActive(false);
            for (int i = 0; i < 3; i++)
            {
                ins.sfxGoals[i].SetActive(false);
            }
            return;
        }

        // the original score values
        ins.stars = chal.data.goals;
        
        ins.amount = 0f;
        ins.targetAmount = 0f;
        ins.challenge = chal;

        // initial position for character - anchorZero position
        ins.character.position = ins.anchorZero.position;

        // first goal is placed along the bar proportionally to its score relative to the 3 star score
        ins.transformGoals[0].position = ins.anchorZero.position + (ins.anchor3Stars.position - ins.anchorZero.position) * (float)ins.stars[0] / (float)ins.stars[2];

        // same here, for 2nd goal
        ins.transformGoals[1].position = ins.anchorZero.position + (ins.anchor3Stars.position - ins.anchorZero.position) * (float)ins.stars[1] / (float)ins.stars[2];
        // lastly, the last 3rd star position
        ins.transformGoals[2].position = ins.anchor3Stars.position;

        // get dynamic event points and put those on the bar as well
        ins.eventPoints = EventManager.GetEventPoints();
        ins.eventPointsSprites = new List<GameObject>();
        foreach (EventPoint epoint in ins.eventPoints)
        {
            GameObject newPoint = GameObject.Instantiate(ins.prefabEventPoint) as GameObject;
            newPoint.transform.parent = ins.transform;

            // Event dots use the same scale as the goals, so a dot at score 30 with a top goal of
            // 60 sits halfway.
            newPoint.transform.position = ins.anchorZero.position + (ins.anchor3Stars.position - ins.anchorZero.position) * (float)epoint.score / (float)ins.stars[2];
            newPoint.transform.localScale = Vector3.one * ins.eventPointSize;

            ins.eventPointsSprites.Add(newPoint);
        }

        for(int i=0; i<3; i++)
        {
            // Converts each goal from GUI camera space into main camera world space so its effect
            // lines up with the bar on screen; z is kept.
            Vector3 worldPos = ins.mainCamera.ViewportToWorldPoint(ins.guiCamera.WorldToViewportPoint(ins.transformGoals[i].position));
            ins.sfxGoals[i].transform.position = new Vector3(worldPos.x, worldPos.y, ins.sfxGoals[i].transform.position.z);
            ins.sfxGoals[i].SetActive(false);
        }
    }
}
