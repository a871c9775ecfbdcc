using UnityEngine;
using System.Collections.Generic;
using System;

public class TexturePack : MonoBehaviour
{
    public Texture2D texture;
    public TextAsset map;
    /// <summary>
    /// Since the pvr textures are small we need to compute our texture rects proportionally to the original size
    /// since the assets will all be stretched to transparent pixels when we scale up the textures on the ipad
    /// versions.
    /// </summary>
    public Vector2 originalSize;
    private Dictionary<String, Rect> _rects;
    private string[] _names;
    // two possible resource locations depending on how far back they were built.
    private static string[] resourceLocations = new string[] { "{0}", "{0}_image" };

    public Boolean Init()
    {
        if (texture == null)
        {
            int index = 0;
            do
            {
                if (SendSignalsOnAwakeCheckPlatform.IS_LOW_MEMORY_MODE)
                {
                    // In low-memory mode the _LOW_RES version is tried first, then the normal name
                    // at the same location, before the next location.
                    texture = Resources.Load(string.Format(resourceLocations[index], name) + "_LOW_RES") as Texture2D;
                }
                if (texture == null)
                {
                    texture = Resources.Load(string.Format(resourceLocations[index], name)) as Texture2D;
                }
                ++index;
            } while (texture == null && index < resourceLocations.Length);
        }
        if (texture == null || map == null) return false;

        // A zero original size would divide by zero in the rect ratios, so loading stops here.
        if (originalSize.x == 0 || originalSize.y == 0)
        {
            Debug.LogWarning(name + " doesn't have original size set");
            return false;
        }
        return (CalculateRects() > 0);
    }

    private int CalculateRects()
    {
        // parse the map  
        string[] lines = map.text.Split(new char[] { '\n', '\r' });
        int count = lines.Length;
        // Splitting on '\n' and '\r' separately leaves empty entries between CRLF pairs; those are
        // skipped in the loop.
        if (count == 0) return 0;

        // create a dictionary
        _rects = new Dictionary<string, Rect>(count);

        // calculate the ratio of the texture actual size to the original one
        float widthRatio = texture.width / originalSize.x;
        float heightRatio = texture.height / originalSize.y;

        // go over each line in the map
        foreach (string line in lines)
        {
            if (line.Length == 0) continue;

            // split the line
            string[] split = line.Split(new char[] { '=' });
            if (split.Length != 2)
            {
                Debug.LogError("Texture Pack Parse Error: " + texture.name);
                continue;
            }
            string name = split[0].Trim();
            string content = split[1].Trim();

            // split the 4 numbers
            string[] numbers = content.Split(new char[] { ' ' });
            // try to parse the floats
            float x, y, w, h;
            if (numbers.Length < 4 ||
                !float.TryParse(numbers[0], out x) ||
                !float.TryParse(numbers[1], out y) ||
                !float.TryParse(numbers[2], out w) ||
                !float.TryParse(numbers[3], out h))
            {
                // Lines with fewer than four numbers, or numbers that do not parse, are dropped and
                // not counted, so the return value counts parsed rects plus blank lines.
                --count;
                continue;
            }

            Rect rect = new Rect(widthRatio * x, heightRatio * y, widthRatio * w, heightRatio * h);

            // Dictionary.Add throws when a name appears twice in the map.
            _rects.Add(name, rect);
        }

        _names = new string[_rects.Count];
        int index = 0;
        foreach (KeyValuePair<String, Rect> pair in _rects)
        {
            _names[index++] = pair.Key;
        }

        return count;
    }

    public String[] GetNames()
    {
        return _names;
    }

    public Boolean HasRect(string name)
    {
        return _rects.ContainsKey(name);
    }

    public Rect GetRect(string name)
    {
        return _rects[name];
    }
}
