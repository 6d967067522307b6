/*
 * Keeps the most recently awakened instance for static access and clears onAdPlayed whenever one
 * wakes.
 */
using UnityEngine;
using System;

public class AmazonAdsPlayer : MonoBehaviour
{
    private static AmazonAdsPlayer _instance;

    public static Action onAdPlayed;
    
    public static AmazonAdsPlayer instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
        onAdPlayed = null;
    }
}
