// Build step (an MSBuild inline task, not part of the game): writes the placeholder effects
// FX/SpriteEffect.xnb and FX/Blur.xnb. Effects cannot be compiled on these machines, so both are
// MonoGame's own OpenGL sprite effect, taken from MonoGame.Framework.dll and wrapped as XNB; the
// Blur copy also declares the parameters that SharedEffects sets (fBlur, iNumSamples, fMult).
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

public class WritePlaceholderEffects : Task
{
    const string SpriteEffectResource = "Microsoft.Xna.Framework.Platform.Graphics.Effect.Resources.SpriteEffect.ogl.mgfxo";

    // EffectParameterClass and EffectParameterType values of the MGFX format.
    const byte ClassScalar = 0;
    const byte TypeInt32 = 2;
    const byte TypeSingle = 3;

    [Required]
    public string MonoGameAssembly { get; set; }

    [Required]
    public string OutputDirectory { get; set; }

    public override bool Execute()
    {
        byte[] spriteEffect;
        using (Stream stream = Assembly.LoadFile(Path.GetFullPath(MonoGameAssembly)).GetManifestResourceStream(SpriteEffectResource))
        using (MemoryStream memory = new MemoryStream())
        {
            stream.CopyTo(memory);
            spriteEffect = memory.ToArray();
        }

        Directory.CreateDirectory(OutputDirectory);
        File.WriteAllBytes(Path.Combine(OutputDirectory, "SpriteEffect.xnb"), WrapAsXnb(spriteEffect));
        File.WriteAllBytes(Path.Combine(OutputDirectory, "Blur.xnb"), WrapAsXnb(AddBlurParameters(spriteEffect)));
        return true;
    }

    /// <summary>
    /// Appends scalar parameters after the effect's own ones (so the indexes that its constant
    /// buffers and samplers hold stay valid) and gives the copy its own effect key, so the
    /// runtime's effect cache keeps it apart from the sprite effect.
    /// </summary>
    static byte[] AddBlurParameters(byte[] effect)
    {
        int iName = IndexOf(effect, Encoding.ASCII.GetBytes("\u000fMatrixTransform"));
        int iCount = iName - 2 - 4;
        int iCountValue = BitConverter.ToInt32(effect, iCount);

        using (BinaryReader reader = new BinaryReader(new MemoryStream(effect)))
        {
            reader.BaseStream.Position = iCount + 4;
            for (int i = 0; i < iCountValue; i++)
            {
                SkipParameter(reader);
            }
            int iEnd = (int)reader.BaseStream.Position;

            MemoryStream result = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(result);
            writer.Write(effect, 0, iCount);
            writer.Write(iCountValue + 3);
            writer.Write(effect, iCount + 4, iEnd - iCount - 4);
            WriteScalar(writer, "fBlur", TypeSingle);
            WriteScalar(writer, "iNumSamples", TypeInt32);
            WriteScalar(writer, "fMult", TypeSingle);
            writer.Write(effect, iEnd, effect.Length - iEnd);

            byte[] bytes = result.ToArray();
            // The effect key follows the signature, the version and the profile.
            bytes[6] ^= 0x5A;
            return bytes;
        }
    }

    static void SkipParameter(BinaryReader reader)
    {
        reader.ReadByte();
        byte type = reader.ReadByte();
        reader.ReadString();
        reader.ReadString();
        reader.ReadInt32();
        int iRows = reader.ReadByte();
        int iColumns = reader.ReadByte();
        int iElements = reader.ReadInt32();
        int iMembers = reader.ReadInt32();
        for (int i = 0; i < iElements + iMembers; i++)
        {
            SkipParameter(reader);
        }
        if (iElements == 0 && iMembers == 0 && type >= 1 && type <= TypeSingle)
        {
            reader.ReadBytes(iRows * iColumns * 4);
        }
    }

    static void WriteScalar(BinaryWriter writer, string szName, byte type)
    {
        writer.Write(ClassScalar);
        writer.Write(type);
        writer.Write(szName);
        writer.Write("");
        writer.Write(0);        // annotations
        writer.Write((byte)1);  // rows
        writer.Write((byte)1);  // columns
        writer.Write(0);        // elements
        writer.Write(0);        // struct members
        writer.Write(0.0f);     // initial value
    }

    static byte[] WrapAsXnb(byte[] effect)
    {
        MemoryStream body = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(body);
        writer.Write((byte)1);  // type readers
        writer.Write("Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework");
        writer.Write(0);        // reader version
        writer.Write((byte)0);  // shared resources
        writer.Write((byte)1);  // the asset's type reader, 1-based
        writer.Write(effect.Length);
        writer.Write(effect);

        MemoryStream xnb = new MemoryStream();
        BinaryWriter header = new BinaryWriter(xnb);
        header.Write(Encoding.ASCII.GetBytes("XNBd"));
        header.Write((byte)5);  // format version
        header.Write((byte)0);  // flags: not compressed, Reach
        header.Write((int)(10 + body.Length));
        header.Write(body.ToArray());
        return xnb.ToArray();
    }

    static int IndexOf(byte[] haystack, byte[] needle)
    {
        for (int i = 0; i + needle.Length <= haystack.Length; i++)
        {
            int j = 0;
            while (j < needle.Length && haystack[i + j] == needle[j])
            {
                j++;
            }
            if (j == needle.Length)
            {
                return i;
            }
        }
        throw new InvalidDataException("MatrixTransform not found in the sprite effect");
    }
}
