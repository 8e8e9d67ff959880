/*
 * Holds one display name per pet type in a static array shared by all instances. Names are loaded
 * from CharPrefs, with a default from T.Mobs, and saved back when the player renames the currently
 * selected pet. Saving broadcasts ReloadNames through mobManager.
 */
using System;
using UnityEngine;

public class PetNames : MonoBehaviour
{
    public enum Type
    {
        Dragon,
        Spider,
        Alien_Dog,
        Dog,
        Cat,
        Mech,
        Snowman,
        /// <summary>
        /// Length is a count marker, not a pet. It sizes petNames and is skipped when loading and
        /// saving.
        /// </summary>
        Length
    }

    public static Type current;
    public GameObject mobManager;
    public UILabel petInputLabel;
    private static string[] petNames = new string[(int)Type.Length];

    public void Start()
    {
        LoadNames();
    }

    public static string GetPetName(Type pet)
    {
        return petNames[(int)pet];
    }

    public void OnChangePetName()
    {
        // The static current selects whose name is replaced by the input text.
        petNames[(int)current] = petInputLabel.text;
        SaveNames();
        GameObject.FindGameObjectWithTag("Settings").GetComponent<Inventory>().GameMode();
    }

    public void SaveNames()
    {
        foreach (var name in Enum.GetValues(typeof(Type)))
        {
            var pet = (Type)(int)name;
            if (pet != Type.Length)
            {
                CharPrefs.Current().SetString(pet + "_Name", petNames[(int)pet]);
            }
        }

        mobManager.BroadcastMessage( "ReloadNames", SendMessageOptions.DontRequireReceiver);
    }

    public void LoadNames()
    {
        foreach (var name in Enum.GetValues(typeof(Type)))
        {
            var pet = (Type)(int)name;
            if (pet != Type.Length)
            {
                var str = pet.ToString();
                // Keys match those written by SaveNames. Names never saved fall back to T.Mobs of
                // the type name plus _Pet.
                petNames[(int)pet] = CharPrefs.Current().GetString(str + "_Name", T.Mobs(str + "_Pet"));
            }
        }
    }
}
