using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player on a fresh data folder and feeds it command lines, as a user would.
/// </summary>
public abstract class PlayerTest : IDisposable
{
    protected readonly string Data = Directory.CreateTempSubdirectory("game").FullName;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected PlayerTest()
    {
        Console.SetOut(output);
        Restart();
    }

    /// <summary>Starts the player again on the same data folder, as a new run.</summary>
    protected void Restart()
    {
        Runtime.Reset();
        Program.Start(Data);
    }

    /// <summary>Runs the lines (a dialog takes the next one) and returns what they printed.</summary>
    protected string Run(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        StringReader input = new StringReader(string.Join("\n", lines));
        Console.SetIn(input);
        string line;
        while ((line = input.ReadLine()) != null && Program.Execute(line))
        {
        }
        return output.ToString().Substring(start);
    }

    protected static T Find<T>(string objectName = null) where T : Component
    {
        return Runtime.Objects.Where(o => o.activeInHierarchy && (objectName == null || o.name == objectName))
            .Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    protected static GameObject Named(string name)
    {
        return Runtime.Objects.FirstOrDefault(o => o.name == name);
    }

    protected static GameObject Active(string name)
    {
        return Runtime.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
    }

    protected static int Count(string prefix)
    {
        return Runtime.Objects.Count(o => o.activeInHierarchy && o.name.StartsWith(prefix));
    }

    protected static Color32Bytes Pixel(Texture2D tex, int x, int y)
    {
        return new Color32Bytes(tex.GetPixel(x, y));
    }

    /// <summary>
    /// A level image from rows listed bottom first, starting at row 3: one char a column, '.'
    /// empty, W floor, J jump pad, Y leaning, T trigger tile, C crusher, R roller, P portal,
    /// S spikes, G gem; a digit k ending a row puts theme k's background into column 0's alpha.
    /// Empty rows above keep the track from wrapping round to the start of the image.
    /// </summary>
    protected static Texture2D Layout(int music, int speed, params string[] rows)
    {
        Texture2D tex = new Texture2D(10, rows.Length + 64);
        tex.SetPixel(0, 1, Assets.Bytes(music, speed, 0));
        tex.SetPixel(2, 2, Assets.Bytes(0, 0, 255, 254));
        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < 10 && x < rows[y].Length; x++)
            {
                Color c = PaletteColor(rows[y][x]);
                tex.SetPixel(x, y + 3, c);
            }
            char last = rows[y][rows[y].Length - 1];
            if (char.IsDigit(last))
            {
                Color c = tex.GetPixel(0, y + 3);
                tex.SetPixel(0, y + 3, new Color(c.r, c.g, c.b, (255 - (last - '0')) / 255f));
            }
        }
        return tex;
    }

    static Color PaletteColor(char c)
    {
        switch (c)
        {
            case 'W': return Palette.Floor;
            case 'J': return Palette.JumpPad;
            case 'Y': return Palette.Leaning;
            case 'T': return Palette.TriggerTile;
            case 'C': return Palette.Crusher;
            case 'R': return Palette.Roller;
            case 'P': return Palette.Portal;
            case 'S': return Palette.Spikes;
            case 'G': return Palette.Gem;
            default: return Color.clear;
        }
    }

    /// <summary>Copies the layout into the shared level texture and opens the level scene.</summary>
    protected void Play(Texture2D layout)
    {
        Assets.Level.Resize(layout.width, layout.height);
        Assets.Level.SetPixels(layout.GetPixels());
        Run("call SceneChanger.change 1", "frames 4");
    }

    /// <summary>A level file of the five blocks: name, author, description, PNG, music.</summary>
    protected string LevelFile(string name, string author, string description, Texture2D layout, byte[] music)
    {
        string path = Path.Combine(Data, name + ".rsr");
        using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
        {
            foreach (byte[] block in new[] { Encoding.ASCII.GetBytes(name), Encoding.ASCII.GetBytes(author), Encoding.ASCII.GetBytes(description), layout.EncodeToPNG(), music })
            {
                writer.Write(block.Length);
                writer.Write(block);
            }
        }
        return path;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Runtime.Reset();
        Directory.Delete(Data, true);
    }
}

/// <summary>A pixel as its four bytes, for readable asserts.</summary>
public record Color32Bytes(int r, int g, int b, int a)
{
    public Color32Bytes(Color c) : this((int)Math.Round(c.r * 255), (int)Math.Round(c.g * 255), (int)Math.Round(c.b * 255), (int)Math.Round(c.a * 255))
    {
    }
}
