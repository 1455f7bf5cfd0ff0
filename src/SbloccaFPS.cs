/*
 * Applies maxFPS to Application.targetFrameRate at Start and whenever ApplicaFPS is called; -1
 * keeps the platform default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SbloccaFPS : MonoBehaviour
{
    [Range(-1, 250)]
    public int maxFPS;

    [SerializeField, ButtonInspector(nameof(ApplicaFPS))]
    private bool inspector_bottone_15;

    IEnumerator Start()
    {
        ApplicaFPS();
        yield return null;
    }

    public void ApplicaFPS()
    {
        Application.targetFrameRate = maxFPS;
    }
}
