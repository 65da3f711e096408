namespace MeterSizingProgram
{
    public class Customer
    {
        public string CustomerName = "";
        public string Location = "";
        public string TagNumber = "";
        public string Date = "";
        public string Meter = "";
    }
}
