/*
 * Sets up push messaging through the GCM wrapper when the component starts. It enables
 * notifications, attaches logging callbacks for errors, messages, unregistration and deleted
 * messages, and then registers with the sender ids in senderIds. The registered callback stores
 * the returned id in OptionManager.PushDeviceToken.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GCMManager : MonoBehaviour {
	private static GCMManager instance = null;
    private string[] senderIds = new[] { "YOUR_GCM_SENDER_ID" };

    public static GCMManager Get()
    {
        return instance;
    }

	public void Awake() {
		// Get returns null until this Awake has run.
		instance = this;
	}

	void Start() {
        GCM.Initialize();
		GCM.SetNotificationsEnabled(true);

        GCM.SetErrorCallback((String errorId) =>
        {
            Debug.Log("[push]Error!!! " + errorId);
        });

        GCM.SetMessageCallback((Dictionary<string, object> table) =>
        {
            Debug.Log("[push]Message!!! " + table);
        });

        GCM.SetRegisteredCallback((String registrationId) =>
        {
            OptionManager.PushDeviceToken = registrationId;

            Debug.Log("[push]Registered!!! " + registrationId);
        });

        GCM.SetUnregisteredCallback((String registrationId) =>
        {
            Debug.Log("[push]Unregistered!!! " + registrationId);
        });

        GCM.SetDeleteMessagesCallback((Int32 total) =>
        {
            Debug.Log("[push]DeleteMessages!!! " + total);
        });

        // Called after every callback is attached, so a registration reply finds its handler in
        // place.
        GCM.Register(senderIds); 
	}
}
