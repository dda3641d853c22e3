/*
 * Update records frame delta times into public fields, and OnGUI reads them to draw current,
 * running-average, overall-average and worst frame times in red at the top-left.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    public float currentDeltaTime = 0.0f;
    public float averageDeltaTime = 0.016f;
    public float maxDeltaTime = 0.0f;
    public float totalDeltaTime = 0.0f;
    public int frameCount = 0;

    void Update()
    {
        currentDeltaTime = Time.deltaTime;
        // Halving the sum lets older frames fade by half each frame; e.g. average 0.016 and a
        // 0.032 frame give 0.024.
        averageDeltaTime = (currentDeltaTime + averageDeltaTime) * 0.5f;
        totalDeltaTime += currentDeltaTime;
        if (currentDeltaTime > maxDeltaTime) maxDeltaTime = currentDeltaTime;
        frameCount++;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(1, 0, 0, 1.0f);
        float currentMs = currentDeltaTime * 1000.0f;
        float currentFPS = 1.0f / currentDeltaTime;
        float totalMs = (totalDeltaTime / frameCount);
        float totalFPS = 1.0f / averageDeltaTime;
        // Placeholder 5 comes second so the instant-average line shows its fps; totalMs is already
        // in seconds, hence the extra multiplication by 1000.
        string text = string.Format("Current {0:0.0} ms ({1:0.} fps)\n Average Instant {2:0.0} ms ({5:0.} fps)\nAverage Total {3:0.0} ms\nMax {4:0.0} ms", currentMs, currentFPS, averageDeltaTime * 1000f, totalMs * 1000, maxDeltaTime * 1000f, totalFPS);
        GUI.Label(rect, text, style);
    }
}
