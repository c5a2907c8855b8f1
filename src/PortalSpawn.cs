/*
 * Exposes its own transform as the portal spawn through a static instance.
 */
using UnityEngine;

public class PortalSpawn : MonoBehaviour
{
    public static PortalSpawn instance;

    void Awake(){
        instance = this;
    }
    
    public Transform getPortalSpawn(){
        return this.transform;
    }
}
