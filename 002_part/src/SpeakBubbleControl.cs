/*
 * Picks lines from the string arrays at random and passes them to speakBubble, either through
 * Talk, which is blocked while canSpeak is false or priority is true, or through HighPriorityTalk,
 * which ignores both flags. Each accepted Talk starts a CanSpeak coroutine that blocks further
 * ordinary talk for nextDelay. HighPriorityTalk starts a Priority coroutine that blocks ordinary
 * talk for its own nextDelay. Start keeps offering a random idle line every 35 seconds of unpaused
 * time.
 */
using UnityEngine;
using System.Collections;

public class SpeakBubbleControl:MonoBehaviour
{
    public AISpeakBubbleControl speakBubble;
    public string[] randomSpeak;
    public string[] attackSpeak;
    public string[] scarySpeak;
    public string[] killSpeak;
    public string[] hungerSpeak;
    public string[] collectLoot;
    public string[] lvlUp;
    [System.NonSerialized]
    public bool priority;
    [System.NonSerialized]
    public bool canSpeak = true;
    int priorityId;

    public void AttackSpeak()
    {
        if (attackSpeak.Length>0)
        {
            string val = attackSpeak[Random.Range(0,attackSpeak.Length)];
            Talk(val.NPC_Speak(),2.5f,5,30);
        }
    }
    public void ScarySpeak()
    {
        if (scarySpeak.Length>0)
        {
            string val = scarySpeak[Random.Range(0,scarySpeak.Length)];
            Talk(val.NPC_Speak(),5,7,30);
        }
    }
    public void KillSpeak()
    {
        if (killSpeak.Length>0)
        {
            string val = killSpeak[Random.Range(0,killSpeak.Length)];
            HighPriorityTalk(val.NPC_Speak(),2.5f,5,30);
        }
    }

    public void CollectLootSpeak()
    {
        if (collectLoot.Length > 0)
        {
            string val = collectLoot[Random.Range(0, collectLoot.Length)];
            Talk(val.NPC_Speak(), 2.5f, 5, 30);
        }
    }

    /// <summary>
    /// quality picks the line directly rather than at random, so it must lie in 0 to
    /// hungerSpeak.Length - 1; the length check only guards against an empty array.
    /// </summary>
    public void HungerSpeak(int quality)
    {
        if (hungerSpeak.Length > 0)
        {
            string val = hungerSpeak[quality];
            Talk(val.NPC_Speak(), 2.5f, 5, 30);
        }
    }

    public void LvlUpSpeak()
    {
        if (lvlUp.Length > 0)
        {
            string val = lvlUp[Random.Range(0, lvlUp.Length)];
            HighPriorityTalk(val.NPC_Speak(), 5, 7, 25);
        }
    }

    IEnumerator CanSpeak(float time)
    {
        canSpeak = false;
        yield return StartCoroutine(Helper.WaitForSecondsWithPause(time));
        canSpeak = true;
    }

    IEnumerator Priority(float time)
    {
        // Each call takes a fresh id, and only the newest call may clear priority. For example,
        // with calls at 0s and 5s, each lasting 7s, the first timer ends at 7s with a stale id, so
        // priority stays on until 12s.
        int id = ++priorityId;
        priority = true;
        yield return StartCoroutine(Helper.WaitForSecondsWithPause(time));
        if (id == priorityId)
            priority = false;
    }

    public void Talk(string text,float textTime,float nextDelay, int typeSpeed)
    {
        if(speakBubble!=null && canSpeak && !priority)
        {
            speakBubble.Speak(text,textTime,typeSpeed);
            StartCoroutine(CanSpeak(nextDelay));
        }
    }

    public void HighPriorityTalk(string text, float textTime, float nextDelay, int typeSpeed)
    {
        // Neither canSpeak nor priority is checked here, and CanSpeak is not started, so this call
        // can interrupt ordinary talk.
        if(speakBubble!=null)
        {
            StartCoroutine(Priority(nextDelay));
            speakBubble.PrioritySpeak(text,textTime,typeSpeed);
        }
    }


    IEnumerator Start()
    {
        // Lines that Talk rejects because a flag is set are dropped rather than retried. An empty
        // randomSpeak ends the loop at once.
        while(randomSpeak.Length>0)
        {
            string rnd_text = randomSpeak[Random.Range(0,randomSpeak.Length)];
            Talk(rnd_text.NPC_Speak(),15,20,30);
            yield return StartCoroutine(Helper.WaitForSecondsWithPause(35));
        }
    }


}
