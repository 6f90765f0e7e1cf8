using JEngine.Core;
using Library;
using SimpleJSON;
using SingleInstance;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public class GameConfigs
{
    private static string curPlatformName =
#if UNITY_ANDROID
        "Android";
#elif UNITY_IPHONE
        "IOS";
#else
        "Windows";
#endif
    public static string CurPlatformName { get
        {
            return curPlatformName;
        } 
    }


    //资源服务器的URL路径
    public static string ResServerUrl  = "http://storage.example:85/Mir3d/PathFile";

    /// <summary>
    /// 获取服务器版本号Url
    /// </summary>
    public static string ServerVersionUrl = "http://storage.example:85/Mir3d/Version";


    /// <summary>
    /// 本地数据文件根路径
    /// </summary>
    public static string LocalDataPath = Application.persistentDataPath + "/Data/";


    //在线的AssetBundles根路径
    public static string OnlineABRootPath = ResServerUrl + "/" + CurPlatformName + "/";


    //在线的AssetBundles的Manifest的路径
    public static string OnlineManifestPath = ResServerUrl + "/" + CurPlatformName + "/" + CurPlatformName + ".manifest"; 


    //本地的AssetBundles根路径
    public static string LocalABRootPath = Application.persistentDataPath + "/ABRes/" + CurPlatformName + "/";


    //本地的AssetBundles的Manifest的路径
    public static string LocalManifestPath = Application.persistentDataPath + "/ABRes/" + CurPlatformName + "/" + CurPlatformName + ".manifest";

    //本地的AssetBundles的Manifest的临时路径
    public static string LocalManifestPathTemp = Application.persistentDataPath + "/ABRes/" + CurPlatformName + "/" + CurPlatformName + "_temp.manifest";



    public static string PicturePath = Application.persistentDataPath + "/Picture/";

    public static KeyCode[] keyNames;

    public static string[] AssetBundleList;
    public static List<LibraryFile> LibraryPathList= null;
    public static Dictionary<string, LibraryFile> LibraryABList = null;
}
