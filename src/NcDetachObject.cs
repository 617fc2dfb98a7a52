/*
 * Create adds this component to a parent object and stores a linked object; during runtime speed
 * changes, the new rate is passed to AdjustSpeedRuntime for that linked object.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
    public GameObject m_LinkGameObject;
    static public NcDetachObject Create(GameObject parentObj, GameObject linkObject)
    {
        NcDetachObject component = parentObj.AddComponent<NcDetachObject>();
        component.m_LinkGameObject = linkObject;
        return component;
    }
    public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
    {
        if (bRuntime)
            AdjustSpeedRuntime(m_LinkGameObject, fSpeedRate);
    }
}
