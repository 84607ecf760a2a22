using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 设备信息. GetDeviceInformation fills texts with the device's facts, one per line; the login
/// requests send [0] the phone model, [3] the device id and [15] the OS version.
/// </summary>
public static class GetDeviceInfo
{
    public static List<string> texts = new List<string>();

    public static void GetDeviceInformation()
    {
        texts.Clear();
        texts.Add(SystemInfo.deviceModel);                      // 0 设备型号
        texts.Add(SystemInfo.deviceName);                       // 1 设备名称
        texts.Add(SystemInfo.deviceType.ToString());            // 2 设备类型
        texts.Add(SystemInfo.deviceUniqueIdentifier);           // 3 设备唯一标识
        texts.Add(SystemInfo.processorType);                    // 4 处理器
        texts.Add(SystemInfo.processorCount.ToString());        // 5 处理器核数
        texts.Add(SystemInfo.processorFrequency.ToString());    // 6 处理器频率 MHz
        texts.Add(SystemInfo.systemMemorySize.ToString());      // 7 内存 MB
        texts.Add(SystemInfo.graphicsDeviceName);               // 8 显卡
        texts.Add(SystemInfo.graphicsDeviceVendor);             // 9 显卡厂商
        texts.Add(SystemInfo.graphicsDeviceVersion);            // 10 图形接口
        texts.Add(SystemInfo.graphicsMemorySize.ToString());    // 11 显存 MB
        texts.Add(SystemInfo.batteryLevel.ToString());          // 12 电量
        texts.Add(Screen.width.ToString());                     // 13 屏幕宽
        texts.Add(Screen.height.ToString());                    // 14 屏幕高
        texts.Add(SystemInfo.operatingSystem);                  // 15 系统版本
    }
}
