/*
 * Converts every .tsv file in a source directory into a .bytes table under the output directory's
 * Resources/Table. Main loops over the files and passes each one's lines to Convert, which checks
 * the header and rows and serializes them through WriteText and Write16. Any size or shape problem
 * raises FormatException, which Main reports with the file name and exit code 1. Files converted
 * before the failure are left on disk.
 */
using System;
using System.IO;
using System.Text;

// The server stand-in serves the same binary tables to the client's table patch.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("GameServer")]

// Turns tab-separated table sources (line 1 column names, line 2 column types, then rows)
// into the binary layout the table loaders read:
// u16 columnCount, columnCount x (u16 len, name, u16 len, type), u16 rowCount + 1,
// rows x columns x (u16 len, cell); little-endian, UTF-8.
static class Program
{
    static int Main(string[] args)
    {
        // Exit code 2 means wrong arguments, 1 means a bad source file and 0 means every file was
        // written.
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: TableTool <tsv dir> <out dir>");
            return 2;
        }

        string outDir = Path.Combine(args[1], "Resources", "Table");
        Directory.CreateDirectory(outDir);

        foreach (string source in Directory.GetFiles(args[0], "*.tsv"))
        {
            string name = Path.GetFileNameWithoutExtension(source);
            try
            {
                // ReadAllLines strips line endings, so a trailing carriage return never reaches a
                // cell.
                File.WriteAllBytes(Path.Combine(outDir, name + ".bytes"), Convert(File.ReadAllLines(source, Encoding.UTF8)));
            }
            catch (FormatException e)
            {
                Console.Error.WriteLine($"{source}: {e.Message}");
                return 1;
            }
        }
        return 0;
    }

    internal static byte[] Convert(string[] lines)
    {
        if (lines.Length < 2)
            throw new FormatException("needs a line of column names and a line of column types");

        string[] names = lines[0].Split('\t');
        string[] types = lines[1].Split('\t');
        if (types.Length != names.Length)
            throw new FormatException($"{names.Length} column names but {types.Length} column types");

        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);

        Write16(writer, names.Length);
        for (int i = 0; i < names.Length; i++)
        {
            WriteText(writer, names[i]);
            WriteText(writer, types[i]);
        }

        // Rows are counted first because the count is written before any row; blank lines are left
        // out both here and in the write loop.
        int rows = 0;
        for (int i = 2; i < lines.Length; i++)
            if (lines[i].Length > 0)
                rows++;
        // Three data rows, for example, write a count of 4.
        Write16(writer, rows + 1);

        for (int i = 2; i < lines.Length; i++)
        {
            if (lines[i].Length == 0)
                continue;
            string[] cells = lines[i].Split('\t');
            // The error uses i + 1 as the one-based line number in the file.
            if (cells.Length != names.Length)
                throw new FormatException($"line {i + 1}: {cells.Length} cells for {names.Length} columns");
            foreach (string cell in cells)
                WriteText(writer, cell);
        }

        writer.Flush();
        return stream.ToArray();
    }

    static void WriteText(BinaryWriter writer, string text)
    {
        // The length prefix counts UTF-8 bytes, not characters, so "é" is written with a length of
        // 2.
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        Write16(writer, bytes.Length);
        writer.Write(bytes);
    }

    static void Write16(BinaryWriter writer, int value)
    {
        // A column count, row count or cell length over 65535 stops the conversion instead of
        // being truncated. BinaryWriter writes the ushort little-endian.
        if (value > ushort.MaxValue)
            throw new FormatException($"{value} does not fit in 16 bits");
        writer.Write((ushort)value);
    }
}
