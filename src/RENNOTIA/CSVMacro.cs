/*
 * Reads a comma-separated table from a named text asset into a dictionary of rows, loaded once on
 * first use. CSVConfig splits the text into rows and fields, honouring quotes. Rows whose first
 * field starts with '#' are comments, and the first of them supplies the column names. Every other
 * row is handed to a fresh K and then a fresh V, whose Parse methods consume tokens from a shared
 * index. CSVKey, CSVData and CSVArrayData implement Parse with Convert.ChangeType, storing default
 * values when a field does not convert, and CSVKey adds the value equality that dictionary lookups
 * rely on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using System.Security.Cryptography;
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// K and V build themselves from a row's tokens. K also needs value equality and hashing to
    /// work as the dictionary key, which CSVKey supplies.
    /// </summary>
    public class CSVConfig<K,V> where K:IBaseCSVKey,new() where V:IBaseCSVData,new()
    {
        /// <summary>
        /// Static, so one builder is shared by every config of the same K and V types; Load clears
        /// it before reading.
        /// </summary>
        private static StringBuilder sb = new StringBuilder();

        private string[] columnName = null;
        private string filename;
        /// <summary>
        /// Set before reading, so a missing file is tried only once and later lookups simply find
        /// nothing.
        /// </summary>
        private bool loaded = false;

        // 读取的时候，要略过的列的数量
        private int columnsToSkip = 0;

        /// <summary>
        /// Without directLoad, the file is read on first use of the indexer, AllKeys or
        /// ColumnNameToIndex.
        /// </summary>
        public CSVConfig(string name, bool directLoad = false, int skipColumns = 0)
        {
            filename = name;
            loaded = false;
            columnsToSkip = skipColumns;
            if(directLoad)
                Load();
        }

        private Dictionary<K, V> data = new Dictionary<K, V>();

        private void Load( char seperateChar = ',' )
        {
            if(loaded)
                return;
            loaded = true;

            string txt = null;
            // The "_e" asset is tried first, and the plain asset is read only when that one is
            // missing.
            var ta = ResourceManager.Instance.LoadWithoutCache<UnityEngine.TextAsset>(
                filename+"_e", false);
            if(ta != null)
            {
                var bytes = ta.bytes;
                byte[] key = new byte[]{0x00,0x00,0x00,0x00};
                // Each byte is XORed with one of four key bytes picked by index mod 4, and that
                // key byte is first XORed with the index's low byte. The output therefore depends
                // on walking the bytes in order from the start.
                for(int i = 0;i <  bytes.Length; i++)
                {
                    key[i%4] ^= (byte)(i&0xFF);
                    bytes[i] ^= key[i%4];
                }
                txt = Encoding.UTF8.GetString(bytes);
            }
            else
            {
                ta = ResourceManager.Instance.LoadWithoutCache<UnityEngine.TextAsset>(filename, true);
                if(ta != null)
                    txt = ta.text;
            }

            if(txt == null)
            {
                Debug.LogError("[CSVBase] " + filename + " not found");
                return;
            }
            int lastStart = 0, lastCount = 0;

            // Reused for every row, so a row may have at most 128 fields. Entries past the current
            // count keep old values but are not passed on as part of the row.
            string[] tokens = new string[128];

            bool quotation = false;
            sb.Length = 0;
            for(int c = 0, cc = txt.Length; c < cc; c++)
            {
                char ch = txt[c];
                // A line break outside quotes ends the row, and one further break character right
                // after it is consumed. So "\r\n" counts once, and with single-character breaks
                // such as "\n\n" the empty line between them is skipped.
                if((ch == '\r' || ch == '\n') && !quotation)
                {
                    if(c+1 < cc)
                    {
                        if(txt[c+1] == '\r' || txt[c+1] == '\n')
                            c++;
                    }
                    // Each field is trimmed, including spaces kept inside quotes at its edges.
                    tokens[lastCount] = sb.ToString().Trim();
                    sb.Length = 0;
                    lastCount ++; lastStart = c+1;

                    // A row is parsed only if it has more fields than columnsToSkip. tokens[0]
                    // decides comment or data even when that column is skipped.
                    if(lastCount > columnsToSkip)
                    {
                        if(!isComment( tokens[0] ))
                        {
                            ParseData(tokens,lastCount);
                        }
                        else
                        {
                            ParseComment( tokens, lastCount );
                        }
                    }
                    lastCount = 0;
                }
                else if(ch == '"')
                {
                    // in string mode
                    if(!quotation)
                    {
                        // A quote anywhere in a field switches on quoted mode, where separators
                        // and line breaks are kept as text. The quote characters themselves are
                        // dropped.
                        quotation = true;
                    }
                    else if( (c+1) < txt.Length && txt[c+1] == '"')
                    {
                        // Inside quotes, a doubled quote yields one literal quote.
                        c++;
                        sb.Append('"');
                    }
                    else
                        quotation = false;  
                }
                else if(ch == seperateChar && !quotation)
                {
                    tokens[lastCount] = sb.ToString().Trim();
                    sb.Length = 0;
                    lastCount ++;
                    lastStart = c + 1; 
                }
                else
                {
                    sb.Append(ch);
                }
            }
            // Flushes a last row that has no line break after it. lastCount here counts only the
            // fields already closed by a separator.
            if(lastCount > columnsToSkip)
            {
                tokens[lastCount] = sb.ToString().Trim();
                lastCount ++;
                if(!isComment( tokens[0] ))
                {
                    ParseData(tokens,lastCount);
                }
                else
                {
                    ParseComment( tokens, lastCount );
                }
            }
        }

        /// <summary>
        /// 是否是注释
        /// </summary>
        private bool isComment(string token0)
        {
            // An empty first field is not a comment.
            if(token0.Length > 0 && token0[0] == '#')
                return true;
            return false;
        }

        /// <summary>
        /// 解析注释
        /// </summary>
        private bool ParseComment(string[] tokens, int token_len)
        {
            // Only the first comment row sets columnName, and the names exclude the skipped
            // columns.
            if (columnName == null)
            {
                columnName = new string[token_len-columnsToSkip];
                for(int i = columnsToSkip; i < token_len; i++)
                {
                    columnName[i-columnsToSkip] = tokens[i];
                }
                // With no skipped columns the first name still carries the '#', which is removed
                // here: "#id,name,hp" gives id, name and hp.
                if(columnsToSkip == 0)
                {
                    columnName[0] = columnName[0].Substring(1);
                }
            }
            return true;
        }

            /// <summary>
            /// 字段名到序号
            /// </summary>
        public int ColumnNameToIndex(string column)
        {
            // Returns the index among those names, for example 2 for "hp" above. It returns -1
            // when there is no header row or the name is null or unknown.
            if(!loaded)
                Load();
            if (columnName == null || column == null)
                return -1;
            for(int i = 0; i < columnName.Length; ++i)
            {
                if (column.Equals(columnName[i])) 
                    return i;
            }
            return -1;
        }
    
        /// <summary>
        /// 解析数据
        /// </summary>
        private bool ParseData(string[] tokens, int token_len)
        {
            // 解析 index
            int startIdx = columnsToSkip;
            // K and V read consecutive tokens after the skipped columns through the shared
            // startIdx, so V starts where K stopped. A failure in either logs an error and drops
            // the row.
            K key = new K();
            if (!key.Parse(tokens, ref startIdx, token_len))
            {
                Debug.LogError("[CSVConfig] parse key failed: " + filename);
                return false;
            }

            V value = new V();
            if(!value.Parse(tokens,ref startIdx,token_len) )
            {
                Debug.LogError("[CSVConfig] parse value failed: " + filename);
                return false;
            }
            // A later row with an equal key replaces the earlier one.
            data[key] = value;

            return true;
        }

        public V this[K key]
        {
            get
            {
                if(!loaded)
                    Load();
                // Missing keys give default(V), which is null for class types. Lookup uses K's
                // Equals and GetHashCode, so a GetTemporal key works as the argument.
                V value = default(V);
                data.TryGetValue(key, out value);
                return value;
            }
        }
    
        public List<K> AllKeys()
        {
            if(!loaded)
                Load();
            // Returns a new list on each call, in the dictionary's enumeration order.
            return new List<K>(data.Keys);
        }
    }

    public class CSVData<A> : IBaseCSVData
        where A : IConvertible
    {
        public A Item1 { get; protected set; }

        public CSVData()
        {
        }

        public bool Parse(string[] tokens, ref int startIdx, int token_len)
        {
            // Needs one token at startIdx. A failed conversion stores default(A) yet still
            // consumes the token and reports success. Convert.ChangeType parses with the current
            // culture.
            if (startIdx >= token_len)
                return false;
            try
            {
                Item1 = (A)Convert.ChangeType(tokens[startIdx], typeof(A));
            }
            catch(Exception )
            {
                Item1 = default(A);
            }
            ++startIdx;
            return true;
        }
    }

    public class CSVData<A, B> : IBaseCSVData
        where A : IConvertible
        where B : IConvertible
    {
        public A Item1 { get; protected set; }
        public B Item2 { get; protected set; }

        public CSVData()
        {
        }
        
        public bool Parse(string[] tokens, ref int startIdx, int token_len)
        {
            // Needs two tokens from startIdx. Each converts independently, so one can fall back to
            // default while the other is kept.
            if (startIdx + 1 >= token_len)
                return false;

            try
            {
                Item1 = (A)Convert.ChangeType(tokens[startIdx], typeof(A));
            }
            catch(Exception )
            {
                Item1 = default(A);
            }
            ++startIdx;

            try
            {
                Item2 = (B)Convert.ChangeType(tokens[startIdx], typeof(B));
            }
            catch(Exception )
            {
                Item2 = default(B);
            }
            ++startIdx;
            return true;
        }
    }

    public class CSVArrayData<A> : IBaseCSVData
        where A : IConvertible
    {
        public A[] Items { get; protected set; }

        public CSVArrayData()
        {
        }

        public bool Parse(string[] tokens, ref int startIdx, int token_len)
        {
            // Takes all remaining tokens, so it must come last in a row, and it leaves startIdx
            // unchanged. token_len 5 with startIdx 1 gives four items.
            if (startIdx >= token_len)
                return false;
            
            Items = new A[token_len - startIdx];
            for(int i = startIdx;i<token_len;i++)
            {
                try
                {
                    Items[i-startIdx] = (A)Convert.ChangeType(tokens[i], typeof(A));
                }
                catch(Exception)
                {
                    Items[i-startIdx] = default(A);
                }
            }
            return true;
        }
    }

    public class CSVKey<A> : IBaseCSVKey
        where A : IConvertible
    {
        static private CSVKey<A> temp = new CSVKey<A>();
        /// <summary>
        /// Refills one shared static instance and returns it, so the result changes on the next
        /// call for the same key type. It suits lookups but must not be kept as a stored key.
        /// </summary>
        static public CSVKey<A> GetTemporal(A a)
        {
            temp.Item1 = a;
            return temp;
        }

        public A Item1 { get; protected set; }

        public CSVKey()
        {
        }

        public bool Parse(string[] tokens, ref int startIdx, int token_len)
        {
            if (startIdx >= token_len)
                return false;
            
            try
            {
                Item1 = (A)Convert.ChangeType(tokens[startIdx], typeof(A));
            }
            catch(Exception )
            {
                Item1 = default(A);
            }
            ++startIdx;
            return true;
        }

        public override bool Equals(object obj)
        {
            // Equal only to the same CSVKey type with each item equal, where two nulls count as
            // equal.
            var target = obj as CSVKey<A>;

            if(target == null)
                return false;
            
            if (Item1 == null)
            {
                if(target.Item1 != null)
                    return false;
            }
            else if(target.Item1 == null)
            {
                return false;
            }
            else
            {
                if(!Item1.Equals(target.Item1))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // The hash is the item's own hash, or 0 for null, which is consistent with Equals.
            var s0 = 0;
            if(Item1 != null)
            {
                s0 ^= Item1.GetHashCode();
            }

            return s0;
        }
    }

    public class CSVKey<A, B> : IBaseCSVKey
        where A : IConvertible
        where B : IConvertible
    {
        static private CSVKey<A,B> temp = new CSVKey<A,B>();
        static public CSVKey<A, B> GetTemporal(A a, B b)
        {
            temp.Item1 = a;
            temp.Item2 = b;
            return temp;
        }

        public A Item1 { get; protected set; }
        public B Item2 { get; protected set; }

        public CSVKey()
        {
        }

        public bool Parse(string[] tokens, ref int startIdx, int token_len)
        {
            if (startIdx + 1 >= token_len)
                return false;

            try
            {
                Item1 = (A)Convert.ChangeType(tokens[startIdx], typeof(A));
            }
            catch(Exception )
            {
                Item1 = default(A);
            }
            ++startIdx;

            try
            {
                Item2 = (B)Convert.ChangeType(tokens[startIdx], typeof(B));
            }
            catch(Exception )
            {
                Item2 = default(B);
            }
            ++startIdx;
            return true;
        }

        public override bool Equals(object obj)
        {
            var target = obj as CSVKey<A,B>;

            if(target == null)
                return false;
            
            if (Item1 == null)
            {
                if(target.Item1 != null)
                    return false;
            }
            else if(target.Item1 == null)
            {
                return false;
            }
            else
            {
                if(!Item1.Equals(target.Item1))
                    return false;
            }

            if (Item2 == null)
            {
                if(target.Item2!=null)
                    return false;
            }
            else if(target.Item2 == null)
            {
                return false;
            }
            else
            {
                if(!Item2.Equals(target.Item2))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // XOR of the item hashes, with nulls adding nothing. Int items (3,5) and (5,3) both
            // give 6 and (4,4) gives 0, and Equals tells such keys apart.
            var s0 = 0;
            if(Item1 != null)
            {
                s0 ^= Item1.GetHashCode();
            }
            if(Item2 != null)
            {
                s0 ^= Item2.GetHashCode();
            }
            return s0;
        }
    }


    public class CSVKey<A, B, C> : IBaseCSVKey
        where A : IConvertible
        where B : IConvertible
        where C : IConvertible
    {
        static private CSVKey<A,B,C> temp = new CSVKey<A,B,C>();
        static public CSVKey<A, B, C> GetTemporal(A a, B b, C c)
        {
            temp.Item1 = a;
            temp.Item2 = b;
            temp.Item3 = c;
            return temp;
        }

        public A Item1 { get; protected set; }
        public B Item2 { get; protected set; }
        public C Item3 { get; protected set; }

        public CSVKey()
        {
        }

        public bool Parse(string[] tokens, ref int startIdx, int token_len)
        {
            // Needs three tokens from startIdx.
            if (startIdx + 2 >= token_len)
                return false;

            try
            {
                Item1 = (A)Convert.ChangeType(tokens[startIdx], typeof(A));
            }
            catch(Exception )
            {
                Item1 = default(A);
            }
            ++startIdx;

            try
            {
                Item2 = (B)Convert.ChangeType(tokens[startIdx], typeof(B));
            }
            catch(Exception )
            {
                Item2 = default(B);
            }
            ++startIdx;

            try
            {
                Item3 = (C)Convert.ChangeType(tokens[startIdx], typeof(C));
            }
            catch(Exception )
            {
                Item3 = default(C);
            }
            ++startIdx;
            return true;
        }

        public override bool Equals(object obj)
        {
            var target = obj as CSVKey<A,B,C>;

            if(target == null)
                return false;
            
            if (Item1 == null)
            {
                if(target.Item1 != null)
                    return false;
            }
            else if(target.Item1 == null)
            {
                return false;
            }
            else
            {
                if(!Item1.Equals(target.Item1))
                    return false;
            }

            if (Item2 == null)
            {
                if(target.Item2!=null)
                    return false;
            }
            else if(target.Item2 == null)
            {
                return false;
            }
            else
            {
                if(!Item2.Equals(target.Item2))
                    return false;
            }

            if (Item3 == null)
            {
                if(target.Item3!=null)
                    return false;
            }
            else if(target.Item3 == null)
            {
                return false;
            }
            else
            {
                if(!Item3.Equals(target.Item3))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            var s0 = 0;
            if(Item1 != null)
            {
                s0 ^= Item1.GetHashCode();
            }
            if(Item2 != null)
            {
                s0 ^= Item2.GetHashCode();
            }
            if(Item3 != null)
            {
                s0 ^= Item3.GetHashCode();
            }
            return s0;
        }
    }

}
