/*
 * Deactivates its own GameObject every time it becomes enabled.
 */
using UnityEngine;

public class ShowOffers : MonoBehaviour
{
    void OnEnable()
    {
        gameObject.SetActive(false);
    }

    void ShowOfferWall()
    {
    }
}
