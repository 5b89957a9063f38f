/*
 * The sample data of several wave files played one after the other as one read-only stream. Each
 * file's "data" chunk is taken as it is; GetStartingPoints gives the byte offset at which each
 * file starts in the combined stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZALNERO.Common.CommonTools.StreamTools
{
    public class MultiWaveStream : MemoryStream
    {
        private readonly List<int> startingPoints;

        public MultiWaveStream(string[] fileNames) : base(ReadAll(fileNames, out var startingPoints), false)
        {
            this.startingPoints = startingPoints;
        }

        public IEnumerable<int> GetStartingPoints()
        {
            return startingPoints;
        }

        private static byte[] ReadAll(string[] fileNames, out List<int> startingPoints)
        {
            startingPoints = new List<int>();
            using (var combined = new MemoryStream())
            {
                foreach (string fileName in fileNames)
                {
                    startingPoints.Add((int)combined.Length);
                    byte[] data = ReadDataChunk(fileName);
                    combined.Write(data, 0, data.Length);
                }
                return combined.ToArray();
            }
        }

        private static byte[] ReadDataChunk(string fileName)
        {
            using (var reader = new BinaryReader(File.OpenRead(fileName)))
            {
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                    throw new InvalidDataException(fileName + " is not a wave file.");
                reader.ReadInt32();
                if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                    throw new InvalidDataException(fileName + " is not a wave file.");
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    string chunkId = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    int chunkSize = reader.ReadInt32();
                    if (chunkId == "data")
                        return reader.ReadBytes(chunkSize);
                    // Chunks are padded to an even length.
                    reader.BaseStream.Seek(chunkSize + (chunkSize & 1), SeekOrigin.Current);
                }
                throw new InvalidDataException(fileName + " has no data chunk.");
            }
        }
    }
}
