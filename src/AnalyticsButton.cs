/*
 * Sends an AppMetrica analytics event with a configured category and a copy of its step list
 * whenever the attached tk2d UI item is clicked. It listens only while enabled.
 */
using System.Collections.Generic;
using Homm3;
using UnityEngine;

public class AnalyticsButton : MonoBehaviour
{
    [SerializeField] private tk2dUIItem uiItem;
    [SerializeField] private string category;
    [SerializeField] private List<string> steps;

    void OnEnable()
    {
        if (uiItem)
        {
            uiItem.OnClick += SendYMAnalytics;
        }
    }

    void OnDisable()
    {
        if (uiItem)
        {
            uiItem.OnClick -= SendYMAnalytics;
        }
    }

    private void SendYMAnalytics()
    {
        AnalyticsEventSender.LogEventToAppMetrica(category, new List<string>(steps));
    }
}
