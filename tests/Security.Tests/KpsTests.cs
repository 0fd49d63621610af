/*
 * Serializes one enum member with DataContractSerializer, checks the exact element name, namespace
 * and text it writes, then reads those bytes back to the same member.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Kps.BilesikKutukServis;
using Xunit;

public class KpsTests
{
    [Fact]
    public void EnumIsWrittenUnderItsContractNameAndReadBack()
    {
        DataContractSerializer serializer = new DataContractSerializer(typeof(CstBilesikKutukServisDoluBilesen));
        MemoryStream stream = new MemoryStream();
        serializer.WriteObject(stream, CstBilesikKutukServisDoluBilesen.MaviKartBilgisi);

        Assert.Equal("<CstBilesikKutukServisDoluBilesen xmlns=\"http://schemas.datacontract.org/2004/07/Common.Types.Constants\">MaviKartBilgisi</CstBilesikKutukServisDoluBilesen>",
            Encoding.UTF8.GetString(stream.ToArray()));
        // WriteObject leaves the stream at its end; without rewinding, ReadObject would find no
        // data.
        stream.Position = 0;
        Assert.Equal(CstBilesikKutukServisDoluBilesen.MaviKartBilgisi, serializer.ReadObject(stream));
    }
}
