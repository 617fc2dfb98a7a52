using UnityEngine;

/// <summary>
/// Marker a GroundFall keeps in its inspector. The fall itself is started through the GroundFall's
/// ITriggerable.Trigger by a TriggerTarget, so this holds no behaviour.
/// </summary>
public class TriggerFall : MonoBehaviour
{
}
