/*
 * Values of each kind the save parts use are written into one BlMemoryStream, saved through
 * BlFileManager under the folder TestWorld.Begin returns, loaded again and read back in the same
 * order, since each read must match the write at that place in the stream. A second test
 * round-trips bytes through BlEncryptionAES and expects null back for a wrong key, a flipped byte,
 * a too-short input or an empty input.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

public class MemoryStreamTests
{
    [Fact]
    public void MemoryStream_ReadsBackEveryKindTheSavePartsWrite_ThroughAFile()
    {
        string folder = TestWorld.Begin();

        // A save part holding a record list: version, list (count, each record's WriteTo), total, flag.
        var tickets = new GameSaveDataGNBItemShopFreeTicket();
        tickets.Initialize();
        // Ticket 8 gets 2 and ticket 3 gets 1, so the total read back later is 3.
        tickets.Add(8, 2);
        tickets.Add(3, 1);
        var stream = new BlMemoryStream();
        stream.Write(108);
        // A DateTime goes in as the long from ToBinary and comes back through FromBinary.
        stream.Write(System.DateTime.MaxValue.ToBinary());
        stream.Write(-123456789012L);
        stream.Write(1.25e300);
        stream.Write(true);
        stream.Write(false);
        stream.Write("언어 ko");
        // A null string reads back as an empty string, while the null int array written below
        // reads back as null.
        stream.Write((string)null);
        stream.Write(new[] { 1, -2, 3 });
        stream.Write((int[])null);
        stream.Write(new[] { true, false, true });
        stream.Write(new ObscuredInt[] { 5, 0, 7 });
        stream.Write(new List<int> { 4, 5 });
        stream.Write(new List<string> { "a", "friend" });
        tickets.WriteTo(stream);
        // A record list of one record with a version newer than the record knows.
        stream.Write(1);
        stream.Write(2);
        stream.Write<GameSaveDataGNBItemShopFreeTicketRecord>(new List<GameSaveDataGNBItemShopFreeTicketRecord>());
        stream.Write(new byte[] { 9, 8, 7 });

        // The file holds the whole stream whatever its position; a load starts at 0.
        string path = BlFileManager.PersistentDataPath() + "/StreamTest.dat";
        // The persistent data path resolves under the test's own folder, so the file never lands
        // outside it.
        Assert.StartsWith(folder, path);
        BlFileManager.Write(path, stream);
        Assert.True(BlFileManager.Exists(path));
        BlMemoryStream read = BlFileManager.LoadAsMemoryStream(path);

        Assert.Equal(108, read.ReadInt());
        Assert.Equal(System.DateTime.MaxValue, System.DateTime.FromBinary(read.ReadLong()));
        Assert.Equal(-123456789012L, read.ReadInt64());
        Assert.Equal(1.25e300, read.ReadDouble());
        Assert.True(read.ReadBool());
        Assert.False(read.ReadBool());
        Assert.Equal("언어 ko", read.ReadString());
        Assert.Equal("", read.ReadString());
        Assert.Equal(new[] { 1, -2, 3 }, read.ReadIntArray());
        Assert.Null(read.ReadIntArray());
        Assert.Equal(new[] { true, false, true }, read.ReadBoolArray());
        ObscuredInt[] obscured = read.ReadObscuredIntArray();
        Assert.Equal(new[] { 5, 0, 7 }, new[] { (int)obscured[0], (int)obscured[1], (int)obscured[2] });
        Assert.Equal(new List<int> { 4, 5 }, read.ReadIntList());
        Assert.Equal(new List<string> { "a", "friend" }, read.ReadStringList());

        var readTickets = new GameSaveDataGNBItemShopFreeTicket();
        // ReadFrom returns true on success, and GetTicketCount with no id sums every ticket: 2 + 1
        // = 3.
        Assert.True(readTickets.ReadFrom(read));
        Assert.Equal(2, readTickets.GetTicketCount(8));
        Assert.Equal(1, readTickets.GetTicketCount(3));
        Assert.Equal(3, readTickets.GetTicketCount());
        bool readSuccess;
        // The unknown version still yields one record, but readSuccess comes back false; the next
        // list reads as empty.
        Assert.Single(read.ReadBlMemoryStreamHandlerList<GameSaveDataGNBItemShopFreeTicketRecord>(out readSuccess));
        Assert.False(readSuccess);
        Assert.Empty(read.ReadBlMemoryStreamHandlerList<GameSaveDataGNBItemShopFreeTicketRecord>());
        Assert.Equal(new byte[] { 9, 8, 7 }, read.ReadBytes());

        // Rewinding then writing overwrites from the start, as the UI layers do with one shared stream.
        read.SeekToBegin();
        // Writing at position 0 overwrites the first int in place, so Position must be set back
        // before it can be read.
        read.Write(7);
        read.Position = 0;
        Assert.Equal(7, read.ReadInt());

        BlFileManager.Remove(path);
        Assert.False(BlFileManager.Exists(path));
        // Remove deletes the file on disk as well, not only the entry BlFileManager reports.
        Assert.False(File.Exists(Path.Combine(folder, "StreamTest.dat")));
    }

    [Fact]
    public void EncryptionAES_DecryptsWhatItEncrypted_AndFailsWithNullOnAWrongKeyOrDamage()
    {
        byte[] body = Encoding.UTF8.GetBytes("every part's WriteTo, in interfaceList order: gold 12345");
        byte[] encrypted = BlEncryptionAES.Encrypt256(body, "TempEncryptionKey");

        Assert.NotEqual(body, encrypted);
        Assert.DoesNotContain("gold 12345", Encoding.UTF8.GetString(encrypted));
        Assert.Equal(body, BlEncryptionAES.Decrypt256(encrypted, "TempEncryptionKey"));
        // An empty body round-trips to an empty array, not to null; empty ciphertext, by contrast,
        // gives null.
        Assert.Equal(new byte[0], BlEncryptionAES.Decrypt256(BlEncryptionAES.Encrypt256(new byte[0], "k"), "k"));

        // A wrong key gives null instead of an exception.
        Assert.Null(BlEncryptionAES.Decrypt256(encrypted, "OtherKey"));
        byte[] damaged = (byte[])encrypted.Clone();
        damaged[0] ^= 1;   // a changed first byte leaves the padding valid, so only an integrity check catches it
        Assert.Null(BlEncryptionAES.Decrypt256(damaged, "TempEncryptionKey"));
        // Three bytes are too short to be valid ciphertext, so this also decrypts to null.
        Assert.Null(BlEncryptionAES.Decrypt256(new byte[] { 1, 2, 3 }, "TempEncryptionKey"));
        Assert.Null(BlEncryptionAES.Decrypt256(new byte[0], "TempEncryptionKey"));
    }
}
