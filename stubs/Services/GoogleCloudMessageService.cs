// Stand-in for the Android plug-in's push registration (GoogleCloudMessageService), headless, for the host:
// registering reports a device id made from this machine's name, on the next frame as a phone would.
using System;
using UnityEngine;

public class GCMRegistrationResult
{
    public string RegistrationDeviceId;
}

public class GoogleCloudMessageService
{
    public static event Action<GCMRegistrationResult> ActionCMDRegistrationResult;

    private static readonly GoogleCloudMessageService m_instance = new GoogleCloudMessageService();
    private static readonly string deviceId = "device-" + Environment.MachineName;

    public static GoogleCloudMessageService instance
    {
        get { return m_instance; }
    }

    /// <summary>The caller subscribes after this call, so the result comes on the next frame.</summary>
    public void RgisterDevice()
    {
        Console.WriteLine("[Push] register device");
        ServiceCallback.NextFrame(() =>
        {
            Console.WriteLine("[Push] registered " + deviceId);
            ActionCMDRegistrationResult?.Invoke(new GCMRegistrationResult { RegistrationDeviceId = deviceId });
        });
    }

    public void InitPushNotifications()
    {
        Console.WriteLine("[Push] init push notifications");
    }

    public void InitParsePushNotifications()
    {
        Console.WriteLine("[Push] init Parse push notifications");
    }
}
