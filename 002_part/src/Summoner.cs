/*
 * Switches the player between holding a tool and having a summoned prefab out. UseButton either
 * unspawns the current prefab or runs ButtonSpawn. ButtonSpawn positions the SpawnPlacer, waits
 * two frames and calls ButtonSpawnAction, which starts Spawn at the player's position plus the
 * placer's reach along the camera ray. Spawn and Unspawn play an effect, create or destroy the
 * prefab under the MOBManager-tagged object, and toggle the tool and indicators through virtual
 * hooks. Because isSpawning is static, a spawn or unspawn in progress on any summoner blocks
 * UseButton and Spawn on all of them.
 */
using UnityEngine;
using System.Collections;

public class Summoner : MonoBehaviour
{
    public AutoLoadResource.ResourceType type;
    public string prefabName;
    public GameObject summonEffect;
    public GameObject tool;
    public Transform player;
    public UIButtonMessage summonMessage;
    public UISlicedSprite summonSprite, summonActive;

    /// <summary>
    /// Null while nothing is summoned; Spawn sets it and Unspawn destroys it.
    /// </summary>
    public GameObject prefab { get; protected set; }

    public bool canRevive { get { return CanRevive(); } }

    protected virtual bool CanRevive()
    {
        return false;
    }

    public bool isDead { get { return IsDead(); } }

    protected virtual bool IsDead()
    {
        return false;
    }

    /// <summary>
    /// Shared by all summoners and looked up only once; summoned prefabs and effects are parented
    /// under it.
    /// </summary>
    private static GameObject manager;
    protected SpawnPlacer placer;
    public static bool isSpawning = false;

    protected virtual void OnEnable()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("MOBManager");
        }

        placer = GetComponent<SpawnPlacer>();
        
        if (prefab != null)
        {
            DisableTool();
        }
        else
        {
            EnableTool();
        }

        summonSprite.spriteName = prefabName;
        // Enabling any summoner clears the shared flag, even if another summoner's coroutine is
        // still running.
        isSpawning = false;

        VerifySummon();
    }

    protected virtual void OnDisable()
    {
        DisableTool();
        DisableSummon();

        isSpawning = false;
    }

    protected void EnableTool()
    {
        if (tool != null)
        {
            tool.SetActiveRecursively(true);
            // SendMessage reaches only the tool's own components, whereas DisableTool broadcasts
            // to its children as well.
            tool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
        }

        summonActive.enabled = false;
    }
    
    protected void DisableTool()
    {
        if (tool != null)
        {
            tool.BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);
        }

        if (summonActive != null)
        {
            summonActive.enabled = true;
        }
    }

    protected virtual void VerifySummon()
    {
        EnableSummon();
    }

    protected virtual void EnableSummon()
    {
        summonMessage.target = gameObject;
        summonMessage.gameObject.SetActive(true);
    }

    protected virtual void DisableSummon()
    {
        if (summonMessage != null) summonMessage.gameObject.SetActive(false);
    }
    
    public virtual void UseButton()
    {
        if (!isSpawning)
        {
            if (prefab != null)
            {
                // These coroutines run on MasterDatabase.instance rather than on this component,
                // so deactivating this object does not stop a spawn midway.
                MasterDatabase.instance.StartCoroutine(Unspawn(prefab.transform.position, prefab.transform.rotation));
            }
            else
            {
                MasterDatabase.instance.StartCoroutine(ButtonSpawn());
            }
        }
    }

    protected virtual IEnumerator ButtonSpawn()
    {
        Ray forward = Helper.GetCameraRay();

        // Note: The order of calls is important here
        placer.SendMessage("Placed", forward);
        placer.SendMessage("Placing");

        // Note: You must move at least 1 frame in order to spawn anything properly

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Checked again after the two-frame wait, since another spawn may have started or finished
        // in the meantime.
        if (!isSpawning && prefab == null)
        {
            ButtonSpawnAction();
        }
    }

    public virtual void ButtonSpawnAction()
    {
        Ray forward = Helper.GetCameraRay();
        MasterDatabase.instance.StartCoroutine(Spawn(player.position + (forward.direction * placer.reach), player.rotation));
    }

    public IEnumerator Unspawn(Vector3 position, Quaternion rotation)
    {
        isSpawning = true;

        GameObject sumgo = Instantiate(summonEffect, position, rotation) as GameObject;
        sumgo.transform.parent = manager.transform;

        yield return new WaitForEndOfFrame();

        sumgo.SetActive(true);

        if (!NGUITools.mute)
        {
            NGUITools.PlaySound(placer.placeSound);
        }

        yield return new WaitForEndOfFrame();

        // UnMount is sent while the prefab still exists, and DontRequireReceiver avoids an error
        // when no component handles it.
        prefab.SendMessage("UnMount", SendMessageOptions.DontRequireReceiver);
        isSpawning = false;

        Destroy(prefab);
        // The hooks run after isSpawning is cleared; subclasses override them to replace the tool
        // toggling.
        OnUnspawn();
    }

    protected virtual void OnUnspawn()
    {
        EnableTool();
    }

    public IEnumerator Spawn(Vector3 position, Quaternion rotation)
    {
        if (isSpawning || prefab != null) yield break;
        
        isSpawning = true;

		// The Resources path is the enum value's name, a slash, and prefabName.
		ResourceRequest resourceLoading = Resources.LoadAsync(type + "/" + prefabName);
		yield return resourceLoading;

        GameObject sumgo = Instantiate(summonEffect, position, rotation) as GameObject;
        sumgo.transform.parent = manager.transform;

        yield return new WaitForEndOfFrame();

        prefab = (GameObject)Instantiate(resourceLoading.asset, position, rotation);
        prefab.transform.parent = manager.transform; 

        yield return new WaitForEndOfFrame();

        // Creation and activation of the effect and the prefab are spread over separate
        // end-of-frame waits.
        sumgo.SetActive(true);

        yield return new WaitForEndOfFrame();

        prefab.SetActive(true);

        DisableTool();
        summonActive.enabled = true;

        if (!NGUITools.mute)
        {
            NGUITools.PlaySound(placer.placeSound);
        }

        isSpawning = false;
        OnSpawn();
    }

    protected virtual void OnSpawn()
    {
        DisableTool();
    }
}
