/*
 * Marks its game object to survive scene loads once it starts.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    void Start()
    {             
        DontDestroyOnLoad(this);     
    }

    void Update()
    {
        
    }
}
