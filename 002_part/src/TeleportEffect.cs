/*
 * Plays the teleport sequence as a coroutine, one for a world switch and one for a bed. It marks
 * itself active, spawns the effect on the player, makes them unhittable, waits, and shakes and
 * fades the GUI. It then loads the world and respawns, or respawns at the bed, restores hit and
 * climbing state, and cleans up after a delay. isActive lets TeleportTool refuse a second use
 * while a sequence runs.
 */
using Blocksters.Terrain;
using UnityEngine;

public class TeleportEffect : MonoBehaviour
{
    public GUIShaking guiShaking;

    public Transform player;

    public GameObject soundSource;

    public AudioClip[] teleportSounds;

    public GameObject teleportEffect;

    private GameObject effect;

    public bool isActive { get; private set; }

    private void StartEffect()
    {
        // Any earlier effect is destroyed first, so repeated activations leave only one.
        if (effect != null)
        {
            Destroy(effect);
        }

        effect =
            (GameObject) Instantiate(teleportEffect, new Vector3(player.position.x, player.position.y - 0.5f, player.position.z), player.rotation);
        effect.transform.parent = player;

        if (!NGUITools.mute)
        {
            // Random.Range with ints excludes the upper bound, so the index always falls inside
            // the array.
            soundSource.audio.clip = teleportSounds[Random.Range(0, teleportSounds.Length)];
            soundSource.audio.Play();
        }
    }

    public void Activate(string world)
    {
        StartCoroutine(_Activate(world));
    }

    private System.Collections.IEnumerator _Activate(string world)
    {
        isActive = true;
        StartEffect();
        var health = player.GetComponent<PlayerHealth>();
        health.hittable = false;
        yield return new WaitForSeconds(1);
        // Only the world version unmounts, before the world is swapped.
        PlayerMounted.UnMount();
        guiShaking.enabled = true;
        guiShaking.shake = true;
        Fade.DoFade(Color.black, 0.5f, 0.5f, 1f, null);
        yield return new WaitForSeconds(0.5f);
        MasterDatabase.instance.terrain.LoadWorld(world);
        player.SendMessage("Respawn");
        yield return new WaitForSeconds(0.5f);
        guiShaking.shake = false;
        guiShaking.enabled = false;
        player.SendMessage("Hittable", SendMessageOptions.DontRequireReceiver);
        player.SendMessage("StopClimbing", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(2);
        Destroy(effect);
        isActive = false;
    }

    public void Activate(Bed bed)
    {
        StartCoroutine(_Activate(bed));
    }

    private System.Collections.IEnumerator _Activate(Bed bed)
    {
        isActive = true;
        StartEffect();
        var health = player.GetComponent<PlayerHealth>();
        health.hittable = false;
        yield return new WaitForSeconds(1);
        guiShaking.enabled = true;
        guiShaking.shake = true;
        Fade.DoFade(Color.black, 0.5f, 0.5f, 1, null);
        yield return new WaitForSeconds(0.5f);
        player.SendMessage("RespawnAt", bed);
        yield return new WaitForSeconds(0.5f);
        guiShaking.shake = false;
        guiShaking.enabled = false;
        player.SendMessage("Hittable", SendMessageOptions.DontRequireReceiver);
        player.SendMessage("StopClimbing", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(2);
        // The effect stays parented to the player for two more seconds after control returns.
        Destroy(effect);
        isActive = false;
    }
}
