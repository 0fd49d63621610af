namespace Kps.BilesikKutukServis
{    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CstBilesikKutukServisDoluBilesen", Namespace="http://schemas.datacontract.org/2004/07/Common.Types.Constants")]
    public enum CstBilesikKutukServisDoluBilesen : int {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        TCKisiBilgisi = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        TCKKGeciciKimlikBilgisi = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        TCKKBilgisi = 3,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        TCKKFotoBilgisi = 4,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        NufusCuzdaniBilgisi = 5,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        MaviKartliKisiBilgisi = 6,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        MaviKartBilgisi = 7,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        YabanciKisiBilgisi = 8,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        YeniMaviKartGeciciKimlikBilgisi = 9,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        YeniMaviKartBilgisi = 10,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        YeniMaviKartFotoBilgisi = 11,
    }
}
