// Stand-in for the Unity engine (a host program that is not rebuilt): the API surface that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
public partial class SceneManager
{
    public static void LoadScene(int sceneBuildIndex) { }
}
}
