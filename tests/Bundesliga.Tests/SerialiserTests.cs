/*
 * Sends one small object through the XML, DataContract binary and protobuf helpers and checks that
 * the name and the goal list come back equal.
 */
using System.Runtime.Serialization;
using Bundesliga.Infrastructure;
using ProtoBuf;

namespace Bundesliga.Tests;

/// <summary>
/// The class carries both DataContract and ProtoContract so the same type can go through every
/// helper; the ProtoMember numbers are the field tags of the protobuf encoding.
/// </summary>
[DataContract, ProtoContract]
public class Eintrag
{
    [DataMember, ProtoMember(1)]
    public string Name { get; set; } = string.Empty;

    [DataMember, ProtoMember(2)]
    public List<int> Tore { get; set; } = new();
}

public class SerialiserTests
{
    private static readonly Eintrag Original = new() { Name = "FC Bayern München", Tore = { 2, 0, 5 } };

    private static void AssertGleich(Eintrag kopie)
    {
        Assert.Equal(Original.Name, kopie.Name);
        Assert.Equal(Original.Tore, kopie.Tore);
    }

    [Fact]
    public void Xml_round_trip()
    {
        AssertGleich(Original.Serialize().Deserialize<Eintrag>());
    }

    [Fact]
    public void DataContract_binary_round_trip()
    {
        using var stream = new MemoryStream(Original.SerializeDataContractBinary());
        AssertGleich(stream.DeserializeDataContractBinary<Eintrag>());
    }

    [Fact]
    public void Protobuf_round_trip()
    {
        using var stream = new MemoryStream();
        Original.SerializeDataContractProtoBuf(stream, PrefixStyle.Base128);
        // Writing leaves the stream at its end, so it is rewound before the read, and the reader
        // uses the same Base128 length prefix as the writer.
        stream.Position = 0;
        AssertGleich(stream.DeserializeDataContractProtoBuf<Eintrag>(PrefixStyle.Base128));
    }
}
