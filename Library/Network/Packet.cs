// Base of every packet, with reflection-based (de)serialisation shared by the client and the server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace Library.Network
{
    public abstract class Packet
    {
        /// <summary>
        /// Type ids are indexes into this list of every concrete Packet subclass in the assembly,
        /// sorted by ordinal full name. Client and server must therefore be built from the same set
        /// of packet classes: adding or renaming one shifts the id of each class whose full name
        /// sorts after it.
        /// </summary>
        private static readonly Type[] Types = typeof(Packet).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(Packet)) && !t.IsAbstract)
            .OrderBy(t => t.FullName, StringComparer.Ordinal).ToArray();
        /// <summary>
        /// Reverse lookup used when writing. A Packet subclass declared in another assembly has no
        /// entry here, so GetPacketBytes throws KeyNotFoundException for it.
        /// </summary>
        private static readonly Dictionary<Type, int> TypeIds = Types.Select((t, i) => new { t, i }).ToDictionary(x => x.t, x => x.i);
        /// <summary>
        /// GetMembers fills this lazily and it is shared across threads, so every access goes under
        /// a lock on the dictionary.
        /// </summary>
        private static readonly Dictionary<Type, MemberInfo[]> MemberCache = new Dictionary<Type, MemberInfo[]>();

        // Wire form: [int body length][int type id][members].
        public byte[] GetPacketBytes()
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Placeholder for the body length, overwritten once the total size is known.
                writer.Write(0);
                writer.Write(TypeIds[GetType()]);
                WriteObject(writer, this);
                writer.Flush();
                byte[] data = stream.ToArray();
                // The length counts the type id and members but not this 4-byte prefix. For
                // example, a Ping has no members, so it gives 8 bytes with a length of 4.
                BitConverter.GetBytes(data.Length - 4).CopyTo(data, 0);
                return data;
            }
        }

        /// <summary>
        /// Expects the body without its length prefix, starting at the type id. An id outside Types
        /// throws before anything is created, and the packet class needs a public parameterless
        /// constructor.
        /// </summary>
        public static Packet ReadPacket(byte[] body)
        {
            using (MemoryStream stream = new MemoryStream(body))
            using (BinaryReader reader = new BinaryReader(stream))
            {
                int id = reader.ReadInt32();
                if (id < 0 || id >= Types.Length) throw new InvalidDataException("Unknown packet id " + id);
                Packet p = (Packet)Activator.CreateInstance(Types[id]);
                ReadObject(reader, p, false);
                return p;
            }
        }

        /// <summary>
        /// Writes each member in GetMembers order using its declared type. No names or member
        /// counts are written, so the reader must use the very same type to stay aligned.
        /// </summary>
        public static void WriteObject(BinaryWriter writer, object target)
        {
            foreach (MemberInfo m in GetMembers(target.GetType()))
            {
                if (m is FieldInfo f) WriteValue(writer, f.FieldType, f.GetValue(target));
                else { PropertyInfo p = (PropertyInfo)m; WriteValue(writer, p.PropertyType, p.GetValue(target, null)); }
            }
        }

        // withTypeId: the stream starts with the type id (as written by GetPacketBytes) which is skipped.
        public static void ReadObject(BinaryReader reader, object target, bool withTypeId)
        {
            // ReadPacket passes false because it has already read the id to choose the type.
            if (withTypeId) reader.ReadInt32();
            foreach (MemberInfo m in GetMembers(target.GetType()))
            {
                if (m is FieldInfo f) f.SetValue(target, ReadValue(reader, f.FieldType));
                else { PropertyInfo p = (PropertyInfo)m; p.SetValue(target, ReadValue(reader, p.PropertyType), null); }
            }
        }

        /// <summary>
        /// Serialised members are public instance fields that are neither readonly nor
        /// [NonSerialized], plus readable, non-indexed public properties with a public setter.
        /// </summary>
        private static MemberInfo[] GetMembers(Type type)
        {
            lock (MemberCache)
            {
                if (MemberCache.TryGetValue(type, out MemberInfo[] members)) return members;
                IEnumerable<MemberInfo> fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly && !f.IsNotSerialized);
                IEnumerable<MemberInfo> props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null);
                // Sorting by ordinal name, then by declaring type, makes the wire order
                // independent of declaration order. Chat goes as Second, Text, Type, Voice, and
                // uppercase sorts before lowercase, so renaming a member can move it.
                members = fields.Concat(props).OrderBy(x => x.Name, StringComparer.Ordinal).ThenBy(x => x.DeclaringType.FullName, StringComparer.Ordinal).ToArray();
                MemberCache[type] = members;
                return members;
            }
        }

        /// <summary>
        /// Strings get a presence bool and then BinaryWriter's length-prefixed form. Other structs
        /// are written member by member with no marker. Every other reference type starts with a
        /// flag byte: 0 means null, 1 means the declared type applies, and 2 means an
        /// assembly-qualified name follows and the runtime type applies.
        /// </summary>
        private static void WriteValue(BinaryWriter w, Type type, object value)
        {
            // Enums are written as their underlying integral value.
            if (type.IsEnum) type = Enum.GetUnderlyingType(type);
            if (type == typeof(int)) w.Write((int)value);
            else if (type == typeof(bool)) w.Write((bool)value);
            else if (type == typeof(long)) w.Write((long)value);
            else if (type == typeof(string)) { w.Write(value != null); if (value != null) w.Write((string)value); }
            else if (type == typeof(byte)) w.Write((byte)value);
            else if (type == typeof(sbyte)) w.Write((sbyte)value);
            else if (type == typeof(short)) w.Write((short)value);
            else if (type == typeof(ushort)) w.Write((ushort)value);
            else if (type == typeof(uint)) w.Write((uint)value);
            else if (type == typeof(ulong)) w.Write((ulong)value);
            else if (type == typeof(float)) w.Write((float)value);
            else if (type == typeof(double)) w.Write((double)value);
            else if (type == typeof(decimal)) w.Write((decimal)value);
            else if (type == typeof(char)) w.Write((char)value);
            else if (type == typeof(DateTime)) w.Write(((DateTime)value).ToBinary());
            else if (type == typeof(TimeSpan)) w.Write(((TimeSpan)value).Ticks);
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // Nullable<T> gets its own presence bool, then the inner value written as T.
                w.Write(value != null);
                if (value != null) WriteValue(w, type.GetGenericArguments()[0], value);
            }
            else if (type.IsValueType) WriteObject(w, value);
            else
            {
                if (value == null) { w.Write((byte)0); return; }
                Type runtime = value.GetType();
                // Collections always get flag 1, so their runtime type is never sent. The reader
                // rebuilds them from the declared type: a List<T> subclass held in a field
                // declared List<T> comes back as a plain List<T>.
                if (runtime == type || IsCollection(type)) w.Write((byte)1);
                else { w.Write((byte)2); w.Write(runtime.AssemblyQualifiedName); type = runtime; }
                // A byte array goes as its length followed by the raw bytes in a single write.
                if (value is byte[] bytes) { w.Write(bytes.Length); w.Write(bytes); }
                else if (value is IDictionary dict)
                {
                    // Keys and values use the dictionary's generic arguments. For example,
                    // Dictionary<string, int> is a count, then each key with its string presence
                    // flag and each value as 4 bytes.
                    Type[] args = DictionaryArgs(type);
                    w.Write(dict.Count);
                    foreach (DictionaryEntry e in dict) { WriteValue(w, args[0], e.Key); WriteValue(w, args[1], e.Value); }
                }
                else if (IsCollection(type))
                {
                    Type element = ElementType(type);
                    // A sequence that is not an ICollection is first copied into a list, so that
                    // the count can be written before the items.
                    ICollection items = value as ICollection ?? ((IEnumerable)value).Cast<object>().ToList();
                    w.Write(items.Count);
                    foreach (object item in items) WriteValue(w, element, item);
                }
                else WriteObject(w, value);
            }
        }

        /// <summary>
        /// Mirrors WriteValue branch for branch. If writer and reader see a different declared
        /// type, every later read is misaligned.
        /// </summary>
        private static object ReadValue(BinaryReader r, Type type)
        {
            if (type.IsEnum) return Enum.ToObject(type, ReadValue(r, Enum.GetUnderlyingType(type)));
            if (type == typeof(int)) return r.ReadInt32();
            if (type == typeof(bool)) return r.ReadBoolean();
            if (type == typeof(long)) return r.ReadInt64();
            if (type == typeof(string)) return r.ReadBoolean() ? r.ReadString() : null;
            if (type == typeof(byte)) return r.ReadByte();
            if (type == typeof(sbyte)) return r.ReadSByte();
            if (type == typeof(short)) return r.ReadInt16();
            if (type == typeof(ushort)) return r.ReadUInt16();
            if (type == typeof(uint)) return r.ReadUInt32();
            if (type == typeof(ulong)) return r.ReadUInt64();
            if (type == typeof(float)) return r.ReadSingle();
            if (type == typeof(double)) return r.ReadDouble();
            if (type == typeof(decimal)) return r.ReadDecimal();
            if (type == typeof(char)) return r.ReadChar();
            if (type == typeof(DateTime)) return DateTime.FromBinary(r.ReadInt64());
            if (type == typeof(TimeSpan)) return TimeSpan.FromTicks(r.ReadInt64());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                return r.ReadBoolean() ? ReadValue(r, type.GetGenericArguments()[0]) : null;
            if (type.IsValueType)
            {
                // The struct is created with its default value and filled through the box, and
                // that box is what gets returned.
                object boxed = Activator.CreateInstance(type);
                ReadObject(r, boxed, false);
                return boxed;
            }
            // Any reference type other than string starts with WriteValue's flag byte.
            byte flag = r.ReadByte();
            if (flag == 0) return null;
            // Type.GetType with throwOnError resolves the sent name in this process and throws if
            // the type cannot be loaded.
            if (flag == 2) type = Type.GetType(r.ReadString(), true);
            if (type == typeof(byte[])) return r.ReadBytes(r.ReadInt32());
            if (DictionaryArgs(type) != null)
            {
                Type[] args = DictionaryArgs(type);
                // A field typed as an interface gets a Dictionary<,> with the same arguments. Any
                // other dictionary type needs a public parameterless constructor.
                IDictionary dict = (IDictionary)Activator.CreateInstance(type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(args) : type);
                int count = r.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    object key = ReadValue(r, args[0]);
                    // Uses indexer assignment, so a repeated key keeps its last value instead of
                    // throwing.
                    dict[key] = ReadValue(r, args[1]);
                }
                return dict;
            }
            if (IsCollection(type))
            {
                Type element = ElementType(type);
                int count = r.ReadInt32();
                // Items are first gathered into a List<element>. The result is then an array, or
                // this list itself when the declared type is an interface or exactly this list
                // type, or else a copy into a new instance of the declared type.
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                for (int i = 0; i < count; i++) list.Add(ReadValue(r, element));
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, count);
                    list.CopyTo(array, 0);
                    return array;
                }
                if (type.IsInterface || type == list.GetType()) return list;
                // The declared type must implement non-generic IList and have a public
                // parameterless constructor.
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object item in list) result.Add(item);
                return result;
            }
            // Passing true allows a non-public parameterless constructor; the object's members are
            // then read in GetMembers order.
            object obj = Activator.CreateInstance(type, true);
            ReadObject(r, obj, false);
            return obj;
        }

        /// <summary>
        /// Arrays, lists and dictionaries all count as collections; string is excluded so that it
        /// keeps its own encoding.
        /// </summary>
        private static bool IsCollection(Type type)
        {
            return type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type);
        }

        /// <summary>
        /// For List&lt;int&gt; the implemented IEnumerable&lt;int&gt; gives int. Without a generic
        /// IEnumerable the element type falls back to object, and then each item whose runtime type
        /// is not object carries flag 2 and its type name.
        /// </summary>
        private static Type ElementType(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            Type e = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>) ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return e != null ? e.GetGenericArguments()[0] : typeof(object);
        }

        /// <summary>
        /// Returns the key and value types when the type is or implements IDictionary&lt;,&gt;,
        /// otherwise null. ReadValue uses that null to tell dictionaries apart from other
        /// collections.
        /// </summary>
        private static Type[] DictionaryArgs(Type type)
        {
            Type d = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>) ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
            return d?.GetGenericArguments();
        }

        public static byte[] Compress(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                // The GZipStream is disposed before ToArray so that its final block and footer
                // reach the buffer. MemoryStream.ToArray still works after the GZip stream has
                // closed it.
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress)) zip.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }

        public static byte[] Decompress(byte[] data)
        {
            using (MemoryStream input = new MemoryStream(data))
            using (GZipStream zip = new GZipStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                // Reads to the end of the gzip data and holds the whole result in memory.
                zip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
