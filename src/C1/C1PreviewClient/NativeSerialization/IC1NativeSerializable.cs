namespace C1.C1PreviewClient.NativeSerialization
{
    /// <summary>
    /// An object that writes and reads its own fields. Serialize writes each field as a nonzero
    /// tag followed by its value; the writer ends the object with a 0 tag, and the reader hands
    /// each tag it reads before that to Deserialize.
    /// </summary>
    internal interface IC1NativeSerializable
    {
        void Serialize(SerializationWriter s);

        /// <summary>
        /// Reads the value of the field whose tag was just read.
        /// </summary>
        void Deserialize(SerializationReader s, int field);
    }
}
