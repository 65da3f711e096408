namespace MeterSizingProgram
{
    /// <summary>
    /// AGA8 Detail on the fixed typical composition that the form puts in UserData.gas_components.
    /// </summary>
    public class NaturalGasTypical : FluidClass
    {
        public NaturalGasTypical()
        {
            fluid_type = fluid.NATURAL_GAS_TYPICAL;
        }
    }
}
