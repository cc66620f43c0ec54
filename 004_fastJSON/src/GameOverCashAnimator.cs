/*
 * Counts a cash label up one unit at a time, first to the earned cash and then on to cash plus
 * completion bonus, once AssignValues sets the targets.
 */
using UnityEngine;
using I2.Loc;

public class GameOverCashAnimator : MonoBehaviour
{
    public UILabel labelCash;
    public UILabel labelDescription;

    const float UPDATE_DELAY = 0.005f;

    int challengeCash;
    int currentCash;
    int completionBonus;

    float timerToUpdate;
    float tickUpTime;

    void Awake()
    {
        labelCash.text = "0";
        tickUpTime = 1f;
    }

    void Update()
    {
        if (currentCash < challengeCash)
        {
            timerToUpdate -= Time.deltaTime;
            TickUp(challengeCash);
        }
        else if (currentCash < (challengeCash + completionBonus))
        {
            timerToUpdate -= Time.deltaTime;
            TickUp(challengeCash + completionBonus);
        }
    }

    void TickUp(int targetCash)
    {
        // Several units can be added in one frame when the frame is longer than the tick interval;
        // timerToUpdate carries the leftover time.
        while (timerToUpdate < 0 && tickUpTime > 0 && currentCash < targetCash)
        {
            currentCash = Mathf.Min(currentCash + 1, targetCash);
            timerToUpdate += tickUpTime;
        }
        // The interval is half a second divided by the gap, kept within 0.005 to 0.2: 100 left
        // gives 0.005 and 10 left gives 0.05; no gap divides to infinity, which is clamped to 0.2.
        tickUpTime = Mathf.Clamp(0.5f / (targetCash - currentCash), UPDATE_DELAY, 0.2f);

        labelCash.text = currentCash.ToString();
    }

    public void AssignValues(int cashEarned, int completionBonus)
    {
        challengeCash = cashEarned;
        this.completionBonus = completionBonus;

        tickUpTime = Mathf.Clamp(0.5f / (challengeCash - currentCash), UPDATE_DELAY, 0.2f);
    }
}
