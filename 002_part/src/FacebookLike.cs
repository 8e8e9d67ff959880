/*
 * Holds only a page identifier string set in the inspector, with no behaviour.
 */
using UnityEngine;

public class FacebookLike : MonoBehaviour
{
    public string pageId;
}
