/*
 * While enabled, repeatedly fires a lightning flash. Each cycle picks a random flash length and a
 * random interval, starts the sky flash and, if enabled, the ground flash as parallel coroutines,
 * then waits out the interval through Helper's pause-aware wait. Both flashes ramp the
 * _ThunderColor alpha of their materials up over the flash length and back down, reading the
 * shared thunderLength field. The sky flash also spawns a bolt prefab near the player and plays a
 * thunder clip afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Thunder : MonoBehaviour
{
    public Material skyMaterial;
    public bool enableGroundThunder;
    public Material[] groundMaterials;
    public AudioClip[] lightningSound;
    public GameObject thunderSound;
    public Color thunderColor;
    public GameObject[] lightningBolts;

    public float thunderFrequencyMin = 15;
    public float thunderFrequencyMax = 30;
    public float thunderLengthMin = 0.1f;
    public float thunderLengthMax = 0.3f;
    public float groundThunderPower = 0.1f;

    private Transform player;
    private float thunderLength;
    private float thunderFrequency;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    public void OnEnable()
    {
        StartCoroutine(ThunderUpdate());
    }

    public void OnDisable()
    {
        // Stopping the flash coroutines mid-fade would leave the glow showing, so the alpha is
        // zeroed on every material.
        StopAllCoroutines();

        Color col = thunderColor;
        col.a = 0;
        skyMaterial.SetColor("_ThunderColor", col);

        foreach (Material m in groundMaterials)
        {
            m.SetColor("_ThunderColor", col);
        }
    }

    IEnumerator ThunderUpdate()
    {
        while (true)
        {
            thunderLength = Random.Range(thunderLengthMin, thunderLengthMax);
            thunderFrequency = Random.Range(thunderFrequencyMin, thunderFrequencyMax);
            StartCoroutine(DoSkyThunder());
            if (enableGroundThunder)
            {
                StartCoroutine(DoGroundThunder());
            }
            yield return StartCoroutine(Helper.WaitForSecondsWithPause(thunderFrequency));
        }
    }

    IEnumerator DoGroundThunder()
    {
        Color col = thunderColor;
        col.a = 0;
        foreach (Material m in groundMaterials)
        {
            m.SetColor("_ThunderColor", col);
        }
        float time = 0;
        while (time < thunderLength)
        {
            time += Time.deltaTime;
            // Ground alpha peaks at groundThunderPower rather than 1.
            col.a = Mathf.InverseLerp(0, thunderLength, time) * groundThunderPower;
            foreach (Material m in groundMaterials)
            {
                m.SetColor("_ThunderColor", col);
            }
            yield return 0;
        }
        col.a = groundThunderPower;
        time = 0;
        while (time < thunderLength)
        {
            time += Time.deltaTime;
            col.a = Mathf.InverseLerp(thunderLength, 0, time) * groundThunderPower;
            foreach (Material m in groundMaterials)
            {
                m.SetColor("_ThunderColor", col);
            }
            yield return 0;
        }
        col.a = 0;
        foreach (Material m in groundMaterials)
        {
            m.SetColor("_ThunderColor", col);
        }


        yield return new WaitForSeconds(1);
    }

    IEnumerator DoSkyThunder()
    {
        // OnEnable runs before Start, so on the first cycle player is still null and that first
        // flash spawns no bolt.
        if (player != null)
        {
            // A unit direction in the XZ plane times 230–300 places the bolt on a ring around the
            // player, 100 units above the player's height.
            Vector3 randomDirection = (Random.insideUnitCircle.normalized * Random.Range(230f, 300f));
            Vector3 randomPosition = new Vector3(randomDirection.x, 100, randomDirection.y) + player.position;
            Instantiate(lightningBolts[Random.Range(0, lightningBolts.Length)], randomPosition, Quaternion.identity);
        }

        Color col = thunderColor;
        col.a = 0;
        skyMaterial.SetColor("_ThunderColor", col);

        float time = 0;
        while (time < thunderLength)
        {
            time += Time.deltaTime;
            // InverseLerp clamps to 0..1. With thunderLength 0.2 and 0.05-second frames, alpha
            // goes 0.25, 0.5, 0.75, 1, and the second loop then runs it back down to 0.
            col.a = Mathf.InverseLerp(0, thunderLength, time);
            skyMaterial.SetColor("_ThunderColor", col);
            yield return 0;
        }
        col.a = 1;

        time = 0;
        while (time < thunderLength)
        {
            time += Time.deltaTime;
            col.a = Mathf.InverseLerp(thunderLength, 0, time);
            skyMaterial.SetColor("_ThunderColor", col);
            yield return 0;
        }
        col.a = 0;

        skyMaterial.SetColor("_ThunderColor", col);

        // The clip plays one second after the flash has faded, unless NGUITools.mute is set.
        yield return new WaitForSeconds(1);
        if (!NGUITools.mute)
        {
            thunderSound.audio.PlayOneShot(lightningSound[Random.Range(0, lightningSound.Length)]);
        }

    }
}
