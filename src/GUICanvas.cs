using System;
using UnityEngine;

/// <summary>Drawing surface for on-screen graphs: a texture of PixelsWidth x PixelsHeight pixels,
/// drawn on in canvas units (CanvasWidth x CanvasHeight, y up, 0 at the bottom).</summary>
public class GUICanvas
{
    private Texture2D m_Texture;
    private Color[] m_Pixels;
    private Color[] m_SavedPixels;
    private int m_PixelsWidth;
    private int m_PixelsHeight;
    private float m_CanvasWidth;
    private float m_CanvasHeight;
    private float m_Alpha = 1.0f;

    public GUICanvas(int pixelsWidth, int pixelsHeight, float canvasWidth, float canvasHeight)
    {
        m_PixelsWidth = pixelsWidth;
        m_PixelsHeight = pixelsHeight;
        m_CanvasWidth = canvasWidth;
        m_CanvasHeight = canvasHeight;
        m_Texture = new Texture2D(pixelsWidth, pixelsHeight);
        m_Pixels = new Color[pixelsWidth * pixelsHeight];
    }

    /// <summary>Bias function: t^(ln bias / ln 0.5), so a bias of 0.5 gives a straight line.</summary>
    public static float Bias(float t, float bias)
    {
        return Mathf.Pow(t, Mathf.Log(bias) / Mathf.Log(0.5f));
    }

    /// <summary>Set the alpha applied to all later drawing.</summary>
    public virtual void SetAlpha(float alpha)
    {
        m_Alpha = alpha;
    }

    public virtual void Clear(Color color)
    {
        color.a *= m_Alpha;
        for (int i = 0; i < m_Pixels.Length; i++)
            m_Pixels[i] = color;
    }

    /// <summary>Draw grid lines every stepX and stepY canvas units.</summary>
    public virtual void Grid(float stepX, float stepY, Color color)
    {
        for (float x = 0; x < m_CanvasWidth; x += stepX)
            LineY(x, color);
        for (float y = 0; y < m_CanvasHeight; y += stepY)
            LineX(y, color);
    }

    /// <summary>Draw a horizontal line at canvas y.</summary>
    public virtual void LineX(float y, Color color)
    {
        Line(new Vector2(0, y), new Vector2(m_CanvasWidth, y), color);
    }

    /// <summary>Draw a vertical line at canvas x.</summary>
    public virtual void LineY(float x, Color color)
    {
        Line(new Vector2(x, 0), new Vector2(x, m_CanvasHeight), color);
    }

    /// <summary>Draw a line between two canvas points; pixels off the canvas are left out.</summary>
    public virtual void Line(Vector2 from, Vector2 to, Color color)
    {
        color.a *= m_Alpha;
        float x0 = from.x * ScaleX(), y0 = from.y * m_PixelsHeight / m_CanvasHeight;
        float x1 = to.x * ScaleX(), y1 = to.y * m_PixelsHeight / m_CanvasHeight;
        int steps = (int)Mathf.Max(Mathf.Abs(x1 - x0), Mathf.Abs(y1 - y0)) + 1;
        for (int i = 0; i <= steps; i++)
        {
            int px = (int)Math.Floor(x0 + (x1 - x0) * i / steps);
            int py = (int)Math.Floor(y0 + (y1 - y0) * i / steps);
            if (px >= 0 && px < m_PixelsWidth && py >= 0 && py < m_PixelsHeight)
                m_Pixels[py * m_PixelsWidth + px] = color;
        }
    }

    /// <summary>Draw the bias curve between two canvas points.</summary>
    public virtual void BiasCurve(Vector2 from, Vector2 to, float bias, Color color)
    {
        int steps = m_PixelsWidth;
        Vector2 last = from;
        for (int i = 1; i <= steps; i++)
        {
            float t = (float)i / steps;
            Vector2 next = new Vector2(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * Bias(t, bias));
            Line(last, next, color);
            last = next;
        }
    }

    /// <summary>Keep the pixels for Restore.</summary>
    public virtual void Save()
    {
        m_SavedPixels = (Color[])m_Pixels.Clone();
    }

    /// <summary>Put back the pixels kept by Save.</summary>
    public virtual void Restore()
    {
        m_SavedPixels.CopyTo(m_Pixels, 0);
    }

    public virtual float CanvasWidth() { return m_CanvasWidth; }
    public virtual float CanvasHeight() { return m_CanvasHeight; }
    public virtual int PixelsWidth() { return m_PixelsWidth; }
    public virtual int PixelsHeight() { return m_PixelsHeight; }
    /// <summary>Pixels per canvas unit along x.</summary>
    public virtual float ScaleX() { return m_PixelsWidth / m_CanvasWidth; }

    /// <summary>Draw the canvas at its pixel size at a GUI point.</summary>
    public virtual void GUIDraw(float x, float y)
    {
        GUIStretchDraw(x, y, m_PixelsWidth, m_PixelsHeight);
    }

    /// <summary>Draw the canvas stretched into a GUI rectangle.</summary>
    public virtual void GUIStretchDraw(float x, float y, float width, float height)
    {
        m_Texture.SetPixels(m_Pixels);
        m_Texture.Apply();
        GUI.DrawTexture(new Rect(x, y, width, height), m_Texture);
    }
}
