using System.Data;

namespace MeterSizingProgram
{
    /// <summary>
    /// The report tables. Every column holds text, and FormReport copies them by position.
    /// </summary>
    public class DataSetFluid : DataSet
    {
        public DataTable FlowingFluid { get; private set; }
        public DataTable SmartConeInformation { get; private set; }
        public DataTable FlowingConditions { get; private set; }
        public DataTable Calculations { get; private set; }
        public DataTable GasComponentsAGA8Detail { get; private set; }
        public DataTable GasComponentsAGA8Gross { get; private set; }

        public DataSetFluid()
        {
            DataSetName = "DataSetFluid";
            FlowingFluid = AddTable(this, "FlowingFluid", "Symbol", "Description", "Value", "Unit");
            SmartConeInformation = AddTable(this, "SmartConeInformation", "Symbol", "Description", "Value", "Unit");
            FlowingConditions = AddTable(this, "FlowingConditions", "Symbol", "Description", "Value", "Unit");
            Calculations = AddTable(this, "Calculations", "Parameter", "DP10", "DP20", "DP30", "DP40", "DP50", "DP60", "DP70", "DP80", "DP90", "DP100");
            GasComponentsAGA8Detail = AddTable(this, "GasComponentsAGA8Detail", "Component1", "Symbol1", "Volume1", "Component2", "Symbol2", "Volume2", "Component3", "Symbol3", "Volume3");
            GasComponentsAGA8Gross = AddTable(this, "GasComponentsAGA8Gross", "Component", "Symbol", "Volume");
        }

        internal static DataTable AddTable(DataSet dataSet, string name, params string[] columns)
        {
            DataTable table = dataSet.Tables.Add(name);
            foreach (string column in columns)
                table.Columns.Add(column, typeof(string));
            return table;
        }
    }
}
