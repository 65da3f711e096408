namespace MeterSizingProgram
{
    /// <summary>
    /// AGA8 Detail on dry air, whatever UserData.gas_components holds.
    /// </summary>
    public class Air : FluidClass
    {
        static readonly double[] dryAir = new double[21];

        static Air()
        {
            dryAir[(int)AGA8.Component.NITROGEN] = 78.084;
            dryAir[(int)AGA8.Component.OXIGEN] = 20.946;
            dryAir[(int)AGA8.Component.ARGON] = 0.934;
            dryAir[(int)AGA8.Component.CARBON_DIOXIDE] = 0.036;
        }

        public Air()
        {
            fluid_type = fluid.AIR;
        }

        protected override double[] GasComposition()
        {
            return dryAir;
        }
    }
}
