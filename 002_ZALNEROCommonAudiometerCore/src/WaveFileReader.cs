/*
 * Parses the header of a RIFF wave file and exposes its sample data as a stream. The constructor
 * opens the file, and Read must run once before any property is used. Read takes the RIFF header,
 * searches for the fmt chunk while skipping other chunks, reads the data chunk header, and wraps
 * the payload that follows in a PartialStream of DataSize bytes. The file stays open for that
 * stream, so disposing the reader ends access to DataStream.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using ZALNERO.Common.IoTools;

namespace ZALNERO.Common.AudiometerCore {
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "I have not time to change this!!!")]
    internal class WaveFileReader : IDisposable {
        private string m_Filepath;
        private FileInfo m_FileInfo;
        private FileStream m_FileStream;

        /// <summary>
        /// Header blocks, filled in file order by Read.
        /// </summary>
        private RiffBlock m_Riff;
        private FmtBlock m_Fmt;
        private DataBlock m_Data;

        /// <summary>
        /// File offset where the sample bytes of the data chunk begin, set by Read.
        /// </summary>
        private long dataOffset;
        private Stream dataStream;

        public WaveFileReader(string inFilepath) {
            m_Filepath = inFilepath;
            m_FileInfo = new FileInfo(inFilepath);

            m_FileStream = m_FileInfo.OpenRead();

            m_Riff = new RiffBlock();
            m_Fmt = new FmtBlock();
            m_Data = new DataBlock();
        }

        public void Read() {
            m_Riff.ReadRiff(m_FileStream);
            m_Fmt.ReadFmt(m_FileStream);
            m_Data.ReadDataHeader(m_FileStream);

            // The stream starts right after the data chunk header, so it holds samples only; its
            // length comes from the header.
            dataStream = new PartialStream(m_FileStream, m_FileStream.Position, m_Data.DataSize);

            dataOffset = m_FileStream.Position;
        }

        public DataBlock Data {
            get { return m_Data; }
        }

        public FmtBlock Format {
            get { return m_Fmt; }
        }

        public RiffBlock Riff {
            get { return m_Riff; }
        }

        public Stream DataStream {
            get { return dataStream; }
        }

        public long DataOffset {
            get { return dataOffset; }
        }

        #region IDisposable Members

        public void Dispose() {
            if (m_FileStream != null) {
                m_FileStream.Dispose();
            }
        }

        #endregion

        #region Nested type: DataBlock

        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "This is an inner class")]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "To not break declarations")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "To not break declarations")]
        public class DataBlock {
            private byte[] m_DataID;
            private uint m_DataSize;

            private short[] m_Data;
            private int m_NumSamples;

            public DataBlock() {
                m_DataID = new byte[4];
            }

            public byte[] DataID {
                get { return m_DataID; }
            }

            public uint DataSize {
                get { return m_DataSize; }
            }

            public short this[int pos] {
                get { return m_Data[pos]; }
            }

            public int NumSamples {
                get { return m_NumSamples; }
            }

            /// <summary>
            /// Reads only the chunk id and size, leaving the file at the first sample byte. Any
            /// other chunk met before the data chunk is skipped.
            /// </summary>
            public void ReadDataHeader(FileStream inFS) {
                inFS.Read(m_DataID, 0, 4);
                var reader = new BinaryReader(inFS);
                m_DataSize = reader.ReadUInt32();
                while (Encoding.ASCII.GetString(m_DataID, 0, 4) != "data") {
                    inFS.Seek(m_DataSize + (m_DataSize & 1), SeekOrigin.Current);
                    inFS.Read(m_DataID, 0, 4);
                    m_DataSize = reader.ReadUInt32();
                }
            }

            /// <summary>
            /// Read() does not call this, so after Read() NumSamples stays 0 and the indexer has no
            /// array. It loads DataSize / 2 16-bit samples starting right after the data chunk header.
            /// </summary>
            public void ReadData(FileStream inFS) {
                ReadDataHeader(inFS);

                var reader = new BinaryReader(inFS);
                long samplesOffset = inFS.Position;

                m_Data = new short[m_DataSize];

                inFS.Seek(samplesOffset, SeekOrigin.Begin);
                m_NumSamples = (int)(m_DataSize / 2);
                for (int i = 0; i < m_NumSamples; i++) {
                    m_Data[i] = reader.ReadInt16();
                }
            }
        }

        #endregion

        #region Nested type: FmtBlock

        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "This is an inner class")]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "To not break declarations")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "To not break declarations")]
        public class FmtBlock {
            private byte[] fmtID;
            private uint fmtSize;
            private ushort fmtTag;
            private ushort channels;
            private uint samplesPerSec;
            private uint averageBytesPerSec;
            private ushort blockAlign;
            private ushort bitsPerSample;

            public FmtBlock() {
                fmtID = new byte[4];
            }

            public byte[] FmtID {
                get { return fmtID; }
            }

            public uint FmtSize {
                get { return fmtSize; }
            }

            public ushort FmtTag {
                get { return fmtTag; }
            }

            public ushort Channels {
                get { return channels; }
            }

            public uint SamplesPerSec {
                get { return samplesPerSec; }
            }

            public uint AverageBytesPerSec {
                get { return averageBytesPerSec; }
            }

            public ushort BlockAlign {
                get { return blockAlign; }
            }

            public ushort BitsPerSample {
                get { return bitsPerSample; }
            }

            /// <summary>
            /// Example: if a "LIST" chunk of 26 bytes comes first, the loop reads its id, reads the
            /// length 26, seeks past the body and reads "fmt ". The chunk length is read as a
            /// signed 32-bit value.
            /// </summary>
            public void ReadFmt(FileStream inFS) {
                inFS.Read(fmtID, 0, 4);

                var reader = new BinaryReader(inFS);
                string riffName = Encoding.ASCII.GetString(fmtID, 0, 4);
                while (riffName != "fmt ") {
                    var nextBlockLength = reader.ReadInt32();
                    inFS.Seek(nextBlockLength, SeekOrigin.Current);
                    inFS.Read(fmtID, 0, 4);
                    riffName = Encoding.ASCII.GetString(fmtID, 0, 4);
                }

                fmtSize = reader.ReadUInt32();
                // Start of the fmt body; the final seek is measured from here.
                long actualPosition = inFS.Position;

                fmtTag = reader.ReadUInt16();
                channels = reader.ReadUInt16();
                samplesPerSec = reader.ReadUInt32();
                averageBytesPerSec = reader.ReadUInt32();
                blockAlign = reader.ReadUInt16();
                bitsPerSample = reader.ReadUInt16();
                // Skips any fmt bytes beyond the 16 read above. For example, a body at 20 with
                // fmtSize 18 ends at 38, so the next read starts at the following chunk.
                inFS.Seek(fmtSize + actualPosition, SeekOrigin.Begin);
            }
        }

        #endregion

        #region Nested type: RiffBlock

        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "This is an inner class")]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "To not break declarations")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "To not break declarations")]
        public class RiffBlock {
            private byte[] m_RiffID;
            private uint m_RiffSize;
            private byte[] m_RiffFormat;

            public RiffBlock() {
                m_RiffID = new byte[4];
                m_RiffFormat = new byte[4];
            }

            public byte[] RiffID {
                get { return m_RiffID; }
            }

            public uint RiffSize {
                get { return m_RiffSize; }
            }

            public byte[] RiffFormat {
                get { return m_RiffFormat; }
            }

            /// <summary>
            /// Reads the 12-byte RIFF header (id, size and format tag) and stores the values as
            /// read.
            /// </summary>
            public void ReadRiff(FileStream inFS) {
                inFS.Read(m_RiffID, 0, 4);

                var reader = new BinaryReader(inFS);
                m_RiffSize = reader.ReadUInt32();
                inFS.Read(m_RiffFormat, 0, 4);
            }
        }

        #endregion
    }
}
