/*
 * Applies a random colour theme when the scene starts by writing the chosen entry's colours into
 * the ball, pillar and obstacle materials, the ball light and the sky camera gradient.
 */
using Imphenzia;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ThemeManager : MonoBehaviour
{
    [Serializable]
    public struct ThemeData
    {
        public Color ballColor;

        public Color pillarColor;

        public Color obstacleColor;

        public Gradient background;
    }
    public Material ballMat;
    public Material pillarMat;
    public Material obstacleMat;
    public Light ballLight;
    public GradientSkyCamera skyCamera;
    [Space]
    public List<ThemeData> themeDatas;
    static int index;
    private void Start()
    {
        ChangeTheme();
    }
    void ChangeTheme()
    {
        var randomIndex = UnityEngine.Random.Range(0, themeDatas.Count);
        // index is static, so it survives scene reloads and each level gets a theme different from
        // the previous one; with one entry a repeat is allowed. It starts at 0, so entry 0 is
        // never chosen first when there are several.
        if (randomIndex == index &&  themeDatas.Count > 1)
        {
            ChangeTheme();
            return;
        }
        index = randomIndex;
        ballLight.color = themeDatas[index].ballColor;
        ballMat.color = themeDatas[index].ballColor;
        pillarMat.color = themeDatas[index].pillarColor;
        obstacleMat.color = themeDatas[index].obstacleColor;
        skyCamera.gradient = themeDatas[index].background;
    }
    public void SaveTheme()
    {

    }
}
