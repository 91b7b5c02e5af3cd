/*
 * Initialises and edits the level's settings pixels in the holder texture. Pixel (0, 1) holds the
 * music, speed and portal values in its colour channels, and pixel (2, 2) stores the theme as 255
 * minus its number in alpha. Start either wipes and seeds a fresh 10 by 2002 texture or restores
 * the theme from the existing one, then sets "pm" to 1. Each setter rewrites one channel, keeps
 * the others and applies the texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorSettings : MonoBehaviour
{
    public Texture2D holder;

    public ThemeChanger them;

    public Text speedText;

    public Sprite[] themeSpr;

    public Image imgSpr;

    public GameObject chooseButton;
  
    private void Start()
    {
        if(PlayerPrefs.GetInt("pm") == 0)
        {
            // Every pixel is set clear after resizing, then the two settings pixels are seeded.
            holder.Resize(10, 2002);
            for (int y = 0; y < holder.height; y++)
            {
                for (int x = 0; x < holder.width; x++)
                {
                    holder.SetPixel(x, y, Color.clear);
                }
            }
            holder.SetPixel(0, 1, ConvertColor(1, 3, 0, 255));
            holder.SetPixel(2, 2, ConvertColor(0, 0, 255, 254));
        }
        else
        {
            // Reverses the theme encoding, so alpha 254 reads back as theme 1.
            them.Change(255-(int)(holder.GetPixel(2, 2).a * 255));
        }
        PlayerPrefs.SetInt("pm", 1);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    public void SetSpeed(float Speed)
    {
        // Speed is written as a raw 0 to 255 green value; the other channels are read back and
        // rescaled so they stay unchanged.
        holder.SetPixel(0, 1, ConvertColor(holder.GetPixel(0, 1).r * 255, Speed, holder.GetPixel(0, 1).b * 255, holder.GetPixel(0, 1).a * 255));
        holder.Apply();
        speedText.text = "Level Speed:" + Speed;
    }
    public void SetDefaultTheme(int theme)
    {
        them.Change(theme);

        imgSpr.sprite = themeSpr[theme-1];
        holder.SetPixel(2, 2, ConvertColor(0, 0, 255, 255 - theme));
        holder.Apply();
    }

    public void SetMusic(int msc)
    {
        if(msc == 5)
            chooseButton.SetActive(true);
        else
            chooseButton.SetActive(false);

        if (msc == 5)
        {
            // Music sits in red; green keeps the speed.
            holder.SetPixel(0, 1, ConvertColor(0, holder.GetPixel(0, 1).g * 255, holder.GetPixel(0, 1).b * 255, holder.GetPixel(0, 1).a * 255));
            holder.Apply();
        }
        else
        {
            holder.SetPixel(0, 1, ConvertColor(msc + 1, holder.GetPixel(0, 1).g * 255, holder.GetPixel(0, 1).b * 255, holder.GetPixel(0, 1).a * 255));
            holder.Apply();
        }
    }

    public void Portal(bool portal)
    {
        if (portal)
        {
            // Portal writes 0 to 1 values directly and forces alpha to 1.
            holder.SetPixel(0, 1, new Color(holder.GetPixel(0, 1).r, holder.GetPixel(0, 1).g, 1f, 1f));
            holder.Apply();
        }
        else
        {
            holder.SetPixel(0, 1, new Color(holder.GetPixel(0, 1).r, holder.GetPixel(0, 1).g, 0f, 1f));
            holder.Apply();
        }
    }

    static Color ConvertColor(float r, float g, float b, float a)
    {
        return new Color(r / 255f, g / 255f, b / 255, a / 255f);
    }
}
