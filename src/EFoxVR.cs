// one entry of the printer's VAT table (NetEFoxGetTaxRate): index, type and the rate as the printer gives it
public class EFoxVR
{
    public string ID;
    public string TYPE;
    public string VATRATE;

    public EFoxVR(string xID, string xType, string xVATRate)
    {
        ID = xID;
        TYPE = xType;
        VATRATE = xVATRate;
    }
}
