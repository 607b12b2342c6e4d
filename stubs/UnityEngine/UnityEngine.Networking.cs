// Stand-in for the Unity engine (a host program that is not rebuilt): the API surface that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
public partial class UnityWebRequest
{
    public AsyncOperation Send() => default;
    public DownloadHandler downloadHandler { get; set; }
    public static UnityWebRequest Get(string uri) => default;
    public bool isError { get; set; }
    public string error { get; set; }
}
public partial class DownloadHandler
{
    public byte[] data { get; set; }
}
}
