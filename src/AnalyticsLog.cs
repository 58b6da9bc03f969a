/*
 * Logs one analytics event with the configured category and action when a layer-8 collider enters
 * this trigger, then destroys its own object so the event fires only once.
 */
using System;
using UnityEngine;

public class AnalyticsLog : MonoBehaviour
    {
        public string Category;
        public string Action;

        private void OnTriggerEnter(Collider CollisionObj)
        {
            if (CollisionObj.gameObject.layer == 8)
            {
                GoogleAnalytics.Instance.LogEvent(this.Category, this.Action, null, 0);
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
    }
