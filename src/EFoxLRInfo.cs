// info about the last receipt printed by PrintReceipt / PrintRefund (GetLastRecInfo)
public struct EFoxLRInfo
{
    public string DATUM;
    public int DOKLAD;
    public int REGSTATUS;
    public string RECUID;
    public string OKP;
    public string PKP;
    public int EKASAERROR;
    public string EKASAERRORTEXT;
    public string IDTRANSAC;
    public decimal SUMA;
}
