/*
 * Extension and static helpers that turn objects into bytes, streams or strings and back, using
 * four formats: BinaryFormatter, XmlSerializer, JavaScriptSerializer JSON, and
 * DataContractSerializer XML (the methods ending in L). Byte-array and string overloads wrap a
 * MemoryStream or StringReader and delegate to the stream or reader logic. Writers treat a null
 * object as nothing to write. Readers mostly return default(T) for null input; the JSON reader has
 * no such check.
 */
namespace Library.Utils {

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Text;
    using System.Web.Script.Serialization;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// 序列化助手
    /// </summary>
    public static class SerializeExtend {

        #region 二进制序列化

        /// <summary>
        /// 将对象序列到为指定的数据流
        /// </summary>
        public static void MySerializeToBinary(this object entity, Stream stream) {
            // A null entity leaves the stream untouched, so the byte-array overload then returns
            // an empty array.
            if (entity == null) {
                return;
            }
            BinaryFormatter b = new BinaryFormatter();
            b.Serialize(stream, entity);
            stream.Flush();
        }

        /// <summary>
        /// 将对象序列到为指定字节
        /// </summary>
        public static byte[] MySerializeToBinary(this object entity) {
            using (var stream = new MemoryStream()) {
                stream.Seek(0, SeekOrigin.Begin);
                entity.MySerializeToBinary(stream);
                // ToArray copies the whole buffer regardless of position, so no rewind is needed
                // first.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 从指定的数据流中反序列化对象
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static T MyDeserializeToBinary<T>(Stream stream) {
            if (stream == null) {
                return default(T);
            }
            var b = new BinaryFormatter();
            // Throws InvalidCastException if the stored object is not a T.
            return (T)b.Deserialize(stream);
        }

        /// <summary>
        /// 从指定的字节数组序列化对象
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static T MyDeserializeToBinary<T>(byte[] data) {
            // Null data is not checked here; the MemoryStream constructor throws
            // ArgumentNullException instead of returning default(T).
            using (var stream = new MemoryStream(data)) {
                stream.Seek(0, SeekOrigin.Begin);
                return MyDeserializeToBinary<T>(stream);
            }
        }

        #endregion 二进制序列化

        #region Xml序列化

        /// <summary>
        /// 将对象序列化为 Xml 格数据
        /// </summary>
        public static string MySerializeToXml(this object entity) {
            if (entity == null) {
                return string.Empty;
            }
            // Uses the runtime type of entity, not the static type of the reference.
            var b = new XmlSerializer(entity.GetType());
            var stream = new MemoryStream();
            try {
                var writer = new XmlTextWriter(stream, Encoding.UTF8);
                b.Serialize(writer, entity);
                stream.Flush();
                // Rewinds so the reader starts at the beginning of the written XML.
                stream.Seek(0, SeekOrigin.Begin);
                using (var reader = new StreamReader(stream)) {
                    // Once the StreamReader owns the stream it disposes it, so the variable is
                    // cleared; the finally disposes the stream only when an exception happened
                    // before this point.
                    stream = null;
                    return reader.ReadToEnd();
                }
            } finally {
                if (stream != null) {
                    stream.Dispose();
                }
            }
        }

        /// <summary>
        /// 从指定的 Xml 格式数据序列化对象
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static T MyDeserializeToXml<T>(string xml) {
            // Only null is short-circuited; an empty string still goes to the XML parser, unlike
            // MyDeserializeToXmlL.
            if (xml == null) {
                return default(T);
            }
            XmlSerializer b = new XmlSerializer(typeof(T));
            StringReader reader = new StringReader(xml);
            try {
                using (var read = XmlReader.Create(reader)) {
                    // Clearing the variable leaves the finally to dispose the StringReader only if
                    // XmlReader.Create throws.
                    reader = null;
                    return (T)b.Deserialize(read);
                }
            } finally {
                if (reader != null) {
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// 从指定的 Xml 格式数据序列化对象
        /// </summary>
        public static object MyDeserializeToXml(string xml, Type type) {
            // Works like the generic overload, but for a type known only at run time; the caller
            // casts the result.
            if (xml == null) {
                return null;
            }
            XmlSerializer b = new XmlSerializer(type);
            StringReader reader = new StringReader(xml);
            try {
                using (var read = XmlReader.Create(reader)) {
                    reader = null;
                    return b.Deserialize(read);
                }
            } finally {
                if (reader != null) {
                    reader.Dispose();
                }
            }
        }

        #endregion Xml序列化

        #region JSON

        public static string MySerializeToJson(this object entity) {
            // A null entity gives an empty string, not the JSON literal null.
            if (entity == null) {
                return string.Empty;
            }
            var b = new JavaScriptSerializer();
            return b.Serialize(entity);
        }

        /// <summary>
        /// 从指定的数据流中反序列化对象
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static T MyDeserializeToJson<T>(string data) {
            // No null check here; the input goes straight to JavaScriptSerializer.
            var b = new JavaScriptSerializer();
            return b.Deserialize<T>(data);
        }

        #endregion JSON

        #region Binary Xml 序列化

        /// <summary>
        /// 将对象序列到为指定的数据流
        /// </summary>
        public static void MySerializeToBinaryL(this object entity, Stream stream) {
            if (entity == null) {
                return;
            }
            // DataContractSerializer writes XML to the stream, so despite the Binary name the
            // bytes are XML text.
            var b = new System.Runtime.Serialization.DataContractSerializer(entity.GetType());
            b.WriteObject(stream, entity);
            stream.Flush();
        }

        /// <summary>
        /// 将对象序列到为指定字节
        /// </summary>
        public static byte[] MySerializeToBinaryL(this object entity) {
            using (var stream = new MemoryStream()) {
                stream.Seek(0, SeekOrigin.Begin);
                entity.MySerializeToBinaryL(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 从指定的数据流中反序列化对象
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static T MyDeserializeToBinaryL<T>(Stream stream) {
            if (stream == null) {
                return default(T);
            }
            var b = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
            // Reads using the contract for T, so the root written by MySerializeToBinaryL must
            // match T's data contract.
            return (T)b.ReadObject(stream);
        }

        /// <summary>
        /// 从指定的字节数组序列化对象
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static T MyDeserializeToBinaryL<T>(byte[] data) {
            using (var stream = new MemoryStream(data)) {
                stream.Seek(0, SeekOrigin.Begin);
                return MyDeserializeToBinaryL<T>(stream);
            }
        }

        /// <summary>
        /// 将对象序列化为 Xml 格数据
        /// </summary>
        public static string MySerializeToXmlL(this object entity) {
            if (entity == null) {
                return string.Empty;
            }
            var b = new System.Runtime.Serialization.DataContractSerializer(entity.GetType());
            var stream = new MemoryStream();
            try {
                var writer = new XmlTextWriter(stream, Encoding.UTF8);
                b.WriteObject(writer, entity);
                // Flushing the writer pushes its buffered XML into the stream before the rewind,
                // so the reader sees the full output.
                writer.Flush();
                stream.Seek(0, SeekOrigin.Begin);
                using (var reader = new StreamReader(stream)) {
                    stream = null;
                    return reader.ReadToEnd();
                }
            } finally {
                if (stream != null) {
                    stream.Dispose();
                }
            }
        }

        /// <summary>
        /// 从指定的 Xml 格式数据序列化对象
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static T MyDeserializeToXmlL<T>(string xml) {
            // Unlike MyDeserializeToXml, an empty string also returns default(T) instead of
            // reaching the parser.
            if (string.IsNullOrEmpty(xml)) {
                return default(T);
            }
            var b = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
            StringReader reader = new StringReader(xml);
            try {
                using (XmlReader read = XmlReader.Create(reader)) {
                    reader = null;
                    return (T)b.ReadObject(read);
                }
            } finally {
                if (reader != null) {
                    reader.Dispose();
                }
            }
        }

        #endregion Binary Xml 序列化
    }
}
