/*
 * Draws a polyline on a UI canvas as a set of separate line meshes, one for each pair of
 * neighbouring points, each cloned from a template under this object's RectTransform. DrawLines
 * splits the point array into two-point segments and calls CreateNewLine for each one. DestroyLine
 * destroys the clones it tracked and returns this object to PoolManager. Both methods share the
 * lineUIMeshes list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spore.Unity.UI;
public class DrawLine : MonoBehaviour
{

    [HideInInspector]
    public float lineWidth = 1f;

    public LineUIMesh LineTemplate;

    private List<LineUIMesh> lineUIMeshes = new List<LineUIMesh>();

    /// <summary>
    /// 画线方法
    /// </summary>
    /// <param name="vectors">此线段顶点坐标，按线段绘制先后顺序排序，支持单条线段绘制。</param>
    public void DrawLines(Vector2[] vectors, Color color)
    {
        // The template is hidden so it never shows as an extra line; each clone is switched back
        // on in CreateNewLine.
        LineTemplate.gameObject.SetActive(false);
        // A fresh list means DestroyLine only sees the lines made by the latest call.
        lineUIMeshes = new List<LineUIMesh>();
        List<Vector2[]> lines = new List<Vector2[]>();
        // Example: 3 points give 2 segments (0→1, 1→2); an array with fewer than 2 points gives no
        // segments.
        for (int i = 0; i < vectors.Length - 1; i++)
        {
            Vector2[] ps = new Vector2[2];
            ps[0] = vectors[i];
            ps[1] = vectors[i + 1];
            lines.Add(ps);
        }
        //创建新的线
        for (int i = 0; i < lines.Count; i++)
        {
            LineUIMesh line = CreateNewLine(LineTemplate, transform as RectTransform, lines[i], lineWidth, color, string.Format("[Line_{0}]", i));
            lineUIMeshes.Add(line);
        }
    }

    public void DestroyLine()
    {
        for (int i = 0; i < lineUIMeshes.Count; i++)
        {
            GameObject.Destroy(lineUIMeshes[i].gameObject);
        }
        // After this the list is null; DrawLines makes a new list before it adds to it.
        lineUIMeshes = null;
        PoolManager.Instance.Release(this.gameObject);
    }
    /// <summary>
    /// 生成一个新的线条
    /// </summary>
    public static LineUIMesh CreateNewLine(LineUIMesh template, RectTransform parent, Vector2[] start, float width, Color color, string name)
    {
        LineUIMesh line = GameObject.Instantiate<LineUIMesh>(template, parent, false);
        RectTransform lineRect = line.GetComponent<RectTransform>();
        // These five settings stretch the clone over its parent, with zero offsets and a
        // bottom-left pivot.
        lineRect.anchorMin = Vector2.zero;
        lineRect.anchorMax = Vector2.one;
        lineRect.anchoredPosition = Vector2.zero;
        lineRect.sizeDelta = Vector2.zero;
        lineRect.pivot = Vector2.zero;
        line.name = name;
        line.Color = color;
        line.Width = width;
        // Only the first two entries of the array are read.
        line.StartPosition = start[0];
        line.EndPosition = start[1];
        line.gameObject.SetActive(true);
        return line;
    }
}
