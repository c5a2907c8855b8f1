/*
 * Drives a dissolve value on the object's material: Start sets it to 0.75, and SpawnEffectRun then
 * eases it down to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnEffet : MonoBehaviour
{
    Renderer renderer_mat;

    
    void Start()
    {
        // Assigned in Start, so SpawnEffectRun must not run before Start has.
        renderer_mat = GetComponent<Renderer>();            
        renderer_mat.material.SetFloat("Dissolve_value", 0.75f);
    }
        
    public void SpawnEffectRun()
    {            
        StartCoroutine(run_effect());
    }

    public IEnumerator run_effect()
    {
        float percent = 0;
        float timeFactor = 2;

        while(percent < 1)
        {
            // With timeFactor 2, percent passes 1 after about 0.5 s; SmoothStep eases both ends of
            // the 0.75 to 0 fade.
            percent += Time.deltaTime*timeFactor;
            renderer_mat.material.SetFloat("Dissolve_value", Mathf.Lerp(0.75f, 0f, Mathf.SmoothStep (0f, 1f, percent)));
            yield return null;
        }


    }
}
