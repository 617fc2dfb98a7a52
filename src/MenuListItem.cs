/*
 * Base for menu list entries, exposing an inspector-assigned buy object to subclasses.
 */
using UnityEngine;

public class MenuListItem : MonoBehaviour
{
    [SerializeField]
    private GameObject buy;

    protected GameObject Buy
    {
        get
        {
            return buy;
        }
    }

}
