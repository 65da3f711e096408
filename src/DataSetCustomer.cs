using System.Data;

namespace MeterSizingProgram
{
    public class DataSetCustomer : DataSet
    {
        public DataTable CustomerInfo { get; private set; }

        public DataSetCustomer()
        {
            DataSetName = "DataSetCustomer";
            CustomerInfo = DataSetFluid.AddTable(this, "CustomerInfo", "CustomerName", "Location", "TagNumber", "Date", "Meter");
        }
    }
}
