/*
 * Tests two table wrappers: an object-keyed base with static helpers that turn arrays into tables
 * and back, and a byte-keyed packet base. Each test uses a small subclass that stores one int
 * under key 0. The tests cover round trips through the helpers, the key type used for a large
 * array, and what happens when SetValue fails: the object-keyed constructor throws, while the
 * packet records IsValid and an error message.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Garnorex.Photon.UnityHash;
using Xunit;

public class LibraryTests
{
    /// <summary>
    /// Its table holds only Id, under byte key 0. A missing key makes SetValue report "no id" and
    /// return false, which is how the tests reach the constructor that throws.
    /// </summary>
    class Item : UnityHashBase
    {
        public int Id { get; set; }
        public override byte Code { get { return 7; } }
        public Item() { }
        public Item(Dictionary<object, object> p) : base(p) { }

        public override bool SetValue(Dictionary<object, object> p)
        {
            if (!p.ContainsKey((byte)0))
            {
                SetErrorMessage("no id");
                return false;
            }
            // An unboxing cast: a value under key 0 that is not an int throws InvalidCastException
            // here instead of going through SetErrorMessage.
            Id = (int)p[(byte)0];
            return true;
        }

        public override Dictionary<object, object> GetValue()
        {
            return new Dictionary<object, object> { { (byte)0, Id } };
        }
    }

    /// <summary>
    /// SetValue rejects both a missing key 0 and a value that is not an int, and both cases give
    /// the same message.
    /// </summary>
    class Reply : PacketBase
    {
        public int Gold { get; private set; }
        public override byte Code { get { return 1; } }
        public Reply(Dictionary<byte, object> p) : base(p) { }

        public override bool SetValue(Dictionary<byte, object> p)
        {
            object v;
            // The type test runs before the cast, so a string value fails without throwing. The ||
            // short-circuits, so v is tested only when the key was found.
            if (!p.TryGetValue(0, out v) || !(v is int))
            {
                SetErrorMessage("gold missing");
                return false;
            }
            Gold = (int)v;
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            return new Dictionary<byte, object> { { 0, Gold } };
        }
    }

    [Fact]
    public void UnityHashRoundTripsTablesWithByteOrIntKeys()
    {
        Item[] items = { new Item { Id = 3 }, new Item { Id = 9 } };
        Dictionary<object, object> table = UnityHashBase.GetUnityHash(items);
        // Elements are keyed by their index as a byte, so the second item sits under (byte)1, and
        // its own table holds Id 9 under (byte)0.
        Assert.Equal(9, ((Dictionary<object, object>)table[(byte)1])[(byte)0]);
        Item[] back = UnityHashBase.GetArray<Item>(table);
        Assert.Equal(new[] { 3, 9 }, Array.ConvertAll(back, i => i.Id));

        Item[] many = new Item[300];
        for (int i = 0; i < many.Length; i++)
            many[i] = new Item { Id = i };
        Dictionary<object, object> big = UnityHashBase.GetUnityHash(many);
        // A 300-element array is keyed by int instead: 299 is present and (byte)0 is absent.
        Assert.True(big.ContainsKey(299) && !big.ContainsKey((byte)0));
        Assert.Equal(300, UnityHashBase.GetArray<Item>(big).Length);

        // An empty table gives null, not an empty array, while a single object passed to GetArray
        // comes back as a one-element array.
        Assert.Null(UnityHashBase.GetArray<Item>(new Dictionary<object, object>()));
        Assert.Single(UnityHashBase.GetArray(new Item()));
    }

    [Fact]
    public void UnityHashTableConstructorThrowsOnAReportedError()
    {
        Assert.Equal(5, new Item(new Dictionary<object, object> { { (byte)0, 5 } }).Id);
        // Assert.Throws needs the exact type, so the reported error must surface as a plain
        // Exception. A default-constructed item never ran SetValue, so its message is empty.
        Assert.Throws<Exception>(() => new Item(new Dictionary<object, object>()));
        Assert.Equal(string.Empty, new Item().GetErrorMessage());
    }

    [Fact]
    public void PacketReportsItsResultWithoutThrowing()
    {
        Reply ok = new Reply(new Dictionary<byte, object> { { 0, 120 } });
        Assert.True(ok.IsValid);
        Assert.Equal(120, ok.Gold);
        Assert.Equal(string.Empty, ok.GetErrorMessage());

        // A value of the wrong type does not throw: IsValid becomes false and the message from
        // SetValue is kept.
        Reply bad = new Reply(new Dictionary<byte, object> { { 0, "x" } });
        Assert.False(bad.IsValid);
        Assert.Equal("gold missing", bad.GetErrorMessage());
    }
}
