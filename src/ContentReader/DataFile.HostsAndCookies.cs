/*
 * Reads and writes two binary data files. The hosts file holds records made of a uint128 host
 * hash, a counted list of length-prefixed byte addresses and an Int32 update date. The cookie file
 * holds records of four length-prefixed strings in one code page, a Boolean and two Int32 dates.
 * Each executer's reader loads the whole file and walks it record by record until the position
 * reaches the end; its output method writes an array back in the same field order. Offsets, field
 * widths, loop starts and steps all come from ReadInt32 on an embedded resource, so reading and
 * writing stay in step only while those values match the field sizes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static ContentReader.CityHash;
using App.Parsing;

namespace ContentReader
{
    public static partial class DataFile
    {
        public sealed partial class TitleContentExecuter : DataFile.TitleContentParamReader
        {
            /// <summary>
            /// Record with a byte-array hash, a raw Int32 update date and a byte-array parameter
            /// block, left null or zero until filled.
            /// </summary>
            public sealed class DomainItem
            {
                public byte[]        hash            = null;
                public Int32         updatedate      = 0;
                public byte[]        domainparam     = null;
            }
        }

        public sealed class HostsExecuter
        {
            public sealed class HostItem
            {
                public uint128       hosthash;
                /// <summary>
                /// One byte array per address, each sized by its own length byte, so addresses of
                /// different lengths can sit in one record.
                /// </summary>
                public byte[][]      ipaddresses     = null;
                public Int32         updatedate      = 0;
            }

            public HostsExecuter()
            {
            }

            public HostItem[]
            getHostItems()
            {
                // The whole hosts file is read into memory; the two Boolean arguments are true
                // when their resource values are nonzero.
                Byte[]  readbyte    =
                    FileOperations.ReadFileBytes(
                        DataFile.dataDirectory + DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_HOSTS],
                        EmbeddedResourceReader.ReadInt32(46492) != 0,
                        EmbeddedResourceReader.ReadInt32(46496) != 0
                    );
                // Null is the only "no records" result, because the do-while below adds at least
                // one record for any non-empty data.
                if  ((readbyte == null)||(readbyte.Length == 0))
                {
                    return  (null);
                }

                //  取得したバイナリデータから実際に使用するデータを構築する(アプリケーション依存で実装)
                int         readary_pos     = EmbeddedResourceReader.ReadInt32(46500);
                // Nothing checks that a record fits before the end, so a record cut short makes
                // BitConverter or Buffer.BlockCopy throw, and nothing here catches it.
                int         readary_len     = readbyte.Length;
                List<HostItem>  hostitemlists   = new List<HostItem>(); 
                HostItem[]      return_array    = null;

                do
                {
                    // A fresh item each pass keeps fields from carrying over between records.
                    HostItem    setvalitem  = new HostItem();
                    
                    //  ホスト名
                    setvalitem.hosthash   = new uint128(readbyte, readary_pos);
                    readary_pos += EmbeddedResourceReader.ReadInt32(46504);

                    //  ＩＰアドレス
                    setvalitem.ipaddresses    = new byte[BitConverter.ToInt32(readbyte, readary_pos)][];
                    readary_pos += EmbeddedResourceReader.ReadInt32(46508);

                    for(int i = EmbeddedResourceReader.ReadInt32(46512), j = setvalitem.ipaddresses.Length; i < j; i += EmbeddedResourceReader.ReadInt32(46524))
                    {
                        // The length comes from a single byte, so each address is 0 to 255 bytes
                        // long; a length of zero gives an empty array and copies nothing.
                        byte[]  three   = new byte[readbyte[readary_pos]];
                        // This step past the length field must match the width that output writes
                        // for it with Append.
                        readary_pos += EmbeddedResourceReader.ReadInt32(46516);
                        Buffer.BlockCopy(readbyte, readary_pos, three, EmbeddedResourceReader.ReadInt32(46520), three.Length);
                        readary_pos += three.Length;
                        setvalitem.ipaddresses[i]   = three;
                    }

                    //  更新日
                    setvalitem.updatedate   = BitConverter.ToInt32(readbyte, readary_pos);
                    readary_pos += EmbeddedResourceReader.ReadInt32(46528);
                    // The position now sits at the next record's hash, or at or past the end,
                    // which stops the loop.
                    hostitemlists.Add(setvalitem);
                }
                while(readary_pos < readary_len);

                // ToArray copies the items, so clearing the list leaves the returned array intact.
                return_array    = hostitemlists.ToArray();
                hostitemlists.Clear();

                return  (return_array);
            }

            /// <summary>
            /// Writes each item as hash, address count, per-address length and bytes, then update
            /// date. The array and every ipaddresses array must be non-null, or .Length throws.
            /// </summary>
            public bool
            output(
                HostItem[]    hostitems
            )
            {
                //  書き出すファイルのバイナリデータを作る
                ChunkAccumulator        fstream     = new ChunkAccumulator(AppConstants.FileBufferSize);
                Byte[]                  writebyte   = null;

                for(int i = EmbeddedResourceReader.ReadInt32(46532), j = hostitems.Length; i < j; i += EmbeddedResourceReader.ReadInt32(46580))
                {
                    HostItem    hostfdata   = hostitems[i];

                    //  ホストＩＤ
                    fstream.Append(hostfdata.hosthash.ToBinary(), EmbeddedResourceReader.ReadInt32(46536), EmbeddedResourceReader.ReadInt32(46540));

                    //  ＩＰアドレス
                    fstream.Append(BitConverter.GetBytes(hostfdata.ipaddresses.Length), EmbeddedResourceReader.ReadInt32(46544), EmbeddedResourceReader.ReadInt32(46548));
                    for(int l = EmbeddedResourceReader.ReadInt32(46552), m = hostfdata.ipaddresses.Length; l < m; l += EmbeddedResourceReader.ReadInt32(46568))
                    {
                        Byte[] ipaddress    = hostfdata.ipaddresses[l];
                        // The length goes through byte before short, so only lengths up to 255
                        // survive: 300 is stored as 44. On a little-endian machine the length
                        // lands in the first of the short's two bytes, which is the byte the
                        // reader takes.
                        fstream.Append(BitConverter.GetBytes((short)(byte)ipaddress.Length), EmbeddedResourceReader.ReadInt32(46556), EmbeddedResourceReader.ReadInt32(46560));
                        fstream.Append(ipaddress, EmbeddedResourceReader.ReadInt32(46564), ipaddress.Length);
                    }

                    //  更新日
                    fstream.Append(BitConverter.GetBytes(hostfdata.updatedate), EmbeddedResourceReader.ReadInt32(46572), EmbeddedResourceReader.ReadInt32(46576));
                }
                // The bytes are taken out before the accumulator is reset.
                writebyte   = fstream.ToArray();
                fstream.Reset();

                // Writes to the same path the reader uses, so a read followed by output
                // round-trips the records; the result is whatever the write call returns.
                return  (FileOperations.WriteBytesAtomicallyAsync(DataFile.dataDirectory + DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_HOSTS], writebyte, EmbeddedResourceReader.ReadInt32(46584) != 0));
            }
        }

        public sealed class CookieExecuter
        {
            public sealed class CookieItem
            {
                /// <summary>
                /// domain, path, key and value must be non-null before output, since
                /// Encoding.GetBytes throws ArgumentNullException on a null string.
                /// </summary>
                public string       domain          = null;
                public string       path            = null;
                public string       key             = null;
                public string       value           = null;
                public bool         secureflg       = false;
                public Int32        updatedate      = 0;
                public Int32        validdate       = 0;
            }

            public CookieExecuter()
            {
            }

            public CookieItem[]
            getCookieItems()
            {
                // Loads the whole cookie file, by the same path as output, with two
                // resource-driven Boolean arguments.
                Byte[]  readbyte    =
                    FileOperations.ReadFileBytes(
                        DataFile.dataDirectory + DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_COOKIE],
                        EmbeddedResourceReader.ReadInt32(46588) != 0,
                        EmbeddedResourceReader.ReadInt32(46592) != 0);
                // As with hosts, non-empty data always yields at least one record, so null means
                // no file content.
                if  ((readbyte == null)||(readbyte.Length == 0))
                {
                    return  (null);
                }

                //  取得したバイナリデータから実際に使用するデータを構築する(アプリケーション依存で実装)
                int         readary_pos     = EmbeddedResourceReader.ReadInt32(46596);
                int         readary_len     = readbyte.Length;
                List<CookieItem>    cookieitems     = new List<CookieItem>(); 
                CookieItem[]        return_array    = null;

                do
                {
                    // Each string is read as prefix-then-bytes: the prefix is read at the current
                    // position before the position moves past it. A prefix of 3, for example, is
                    // followed by three encoded bytes, and the position moves by the prefix width
                    // plus 3.
                    Int32           byte_len    = BitConverter.ToInt32(readbyte, readary_pos);
                    CookieItem      setvalitem  = new CookieItem();
                    readary_pos += EmbeddedResourceReader.ReadInt32(46600);
                    // GetEncoding throws if the code page is not available on the platform; the
                    // same code page must be used when writing or the strings will not round-trip.
                    setvalitem.domain   = Encoding.GetEncoding(AppConstants.BinaryRecordCodePage).GetString(readbyte, readary_pos, byte_len);
                    readary_pos += byte_len;

                    byte_len    = BitConverter.ToInt32(readbyte, readary_pos);
                    readary_pos += EmbeddedResourceReader.ReadInt32(46604);
                    setvalitem.path     = Encoding.GetEncoding(AppConstants.BinaryRecordCodePage).GetString(readbyte, readary_pos, byte_len);
                    readary_pos += byte_len;

                    byte_len    = BitConverter.ToInt32(readbyte, readary_pos);
                    readary_pos += EmbeddedResourceReader.ReadInt32(46608);
                    setvalitem.key      = Encoding.GetEncoding(AppConstants.BinaryRecordCodePage).GetString(readbyte, readary_pos, byte_len);
                    readary_pos += byte_len;

                    byte_len    = BitConverter.ToInt32(readbyte, readary_pos);
                    readary_pos += EmbeddedResourceReader.ReadInt32(46612);
                    setvalitem.value    = Encoding.GetEncoding(AppConstants.BinaryRecordCodePage).GetString(readbyte, readary_pos, byte_len);
                    readary_pos += byte_len;

                    // BitConverter.ToBoolean reads one byte and treats any nonzero value as true.
                    setvalitem.secureflg    = BitConverter.ToBoolean(readbyte, readary_pos);
                    readary_pos += EmbeddedResourceReader.ReadInt32(46616);

                    setvalitem.updatedate   = BitConverter.ToInt32(readbyte, readary_pos);
                    readary_pos += EmbeddedResourceReader.ReadInt32(46620);

                    // updatedate and validdate are kept as raw Int32 values, with no date
                    // conversion here.
                    setvalitem.validdate    = BitConverter.ToInt32(readbyte, readary_pos);
                    readary_pos += EmbeddedResourceReader.ReadInt32(46624);

                    // An empty string has a prefix of 0 and moves the position only by the prefix
                    // width.
                    cookieitems.Add(setvalitem);
                }
                while(readary_pos < readary_len);

                return_array    = cookieitems.ToArray();
                cookieitems.Clear();

                return  (return_array);
            }

            /// <summary>
            /// Writes the fields in the order getCookieItems reads them; a null array makes the
            /// .Length in the loop header throw.
            /// </summary>
            public bool
            output(
                CookieItem[]    cookieitems
            )
            {

                //  書き出すファイルのバイナリデータを作る
                Byte[]                  writebyte   = null;
                ChunkAccumulator        fstream     = new ChunkAccumulator(AppConstants.FileBufferSize);

                for(int i = EmbeddedResourceReader.ReadInt32(46628), j = cookieitems.Length; i < j; i += EmbeddedResourceReader.ReadInt32(46704))
                {
                    CookieItem  cookiedata  = cookieitems[i];

                    // writebyte serves as scratch for each encoded string until it receives the
                    // final buffer below.
                    writebyte   = Encoding.GetEncoding(AppConstants.BinaryRecordCodePage).GetBytes(cookiedata.domain);
                    fstream.Append(BitConverter.GetBytes(writebyte.Length), EmbeddedResourceReader.ReadInt32(46632), EmbeddedResourceReader.ReadInt32(46636));
                    fstream.Append(writebyte, EmbeddedResourceReader.ReadInt32(46640), writebyte.Length);

                    writebyte   = Encoding.GetEncoding(AppConstants.BinaryRecordCodePage).GetBytes(cookiedata.path);
                    fstream.Append(BitConverter.GetBytes(writebyte.Length), EmbeddedResourceReader.ReadInt32(46644), EmbeddedResourceReader.ReadInt32(46648));
                    fstream.Append(writebyte, EmbeddedResourceReader.ReadInt32(46652), writebyte.Length);

                    writebyte   = Encoding.GetEncoding(AppConstants.BinaryRecordCodePage).GetBytes(cookiedata.key);
                    fstream.Append(BitConverter.GetBytes(writebyte.Length), EmbeddedResourceReader.ReadInt32(46656), EmbeddedResourceReader.ReadInt32(46660));
                    fstream.Append(writebyte, EmbeddedResourceReader.ReadInt32(46664), writebyte.Length);

                    writebyte   = Encoding.GetEncoding(AppConstants.BinaryRecordCodePage).GetBytes(cookiedata.value);
                    fstream.Append(BitConverter.GetBytes(writebyte.Length), EmbeddedResourceReader.ReadInt32(46668), EmbeddedResourceReader.ReadInt32(46672));
                    fstream.Append(writebyte, EmbeddedResourceReader.ReadInt32(46676), writebyte.Length);

                    // BitConverter.GetBytes(bool) yields one byte, 1 or 0, which the reader
                    // decodes with ToBoolean.
                    fstream.Append(BitConverter.GetBytes(cookiedata.secureflg), EmbeddedResourceReader.ReadInt32(46680), EmbeddedResourceReader.ReadInt32(46684));

                    fstream.Append(BitConverter.GetBytes(cookiedata.updatedate), EmbeddedResourceReader.ReadInt32(46688), EmbeddedResourceReader.ReadInt32(46692));

                    fstream.Append(BitConverter.GetBytes(cookiedata.validdate), EmbeddedResourceReader.ReadInt32(46696), EmbeddedResourceReader.ReadInt32(46700));
                }
                // The bytes are taken out before the accumulator is reset.
                writebyte   = fstream.ToArray();
                fstream.Reset();

                // Returns the result of the atomic write to the cookie path, with its Boolean
                // argument true when the resource value is nonzero.
                return  (FileOperations.WriteBytesAtomicallyAsync(DataFile.dataDirectory + DataFile.DATAFILES_TEXT[DataFile.DATAFILEINDEX_COOKIE], writebyte, EmbeddedResourceReader.ReadInt32(46708) != 0));
            }
        }
    }
}
