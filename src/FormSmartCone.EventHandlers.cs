/*
 * Rewrites the form's measured values when their unit combo boxes change and sets up the inputs
 * for the chosen meter and fluid. Most unit handlers read the box text in the unit remembered in a
 * previous-index field, turn it into a base unit held in a field (psia, inches of water, °F,
 * centipoise or inches), then write it back in the new unit rounded to a fixed number of places.
 * The shared convert flag gates the rewrite, but the previous index is stored either way, so a
 * change made with convert off only relabels the number. Selecting a meter swaps the discharge
 * coefficient between the cone and the other meters and then reruns the fluid handler so the right
 * inputs are enabled. The liquid density handlers use their own checkOpened flags instead of
 * convert.
 */
using System;
using System.Windows.Forms;
namespace MeterSizingProgram
{
	public partial class FormSmartCone : Form
	{
		/// <summary>
		/// Converts the flowing pressure text directly from the old unit to the new one, with no
		/// base-unit field: each of the 16 previous/new index pairs has its own factor, and each
		/// factor is the reciprocal of its reverse pair (145.0377 and 0.006894757, 10 and 0.1,
		/// 10.19716 and 0.0980665, and so on).
		/// </summary>
		private void cmbPressureUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With convert off the text is left as typed, and only the previous index is updated
			// at the end.
			if (convert)
			{
				// The places depend on the converted size: 3 above 1000, 4 up to 1000, 5 below
				// 100. The three checks run in order and later ones override, so 50 ends at 5,
				// 1000 exactly at 4, and any negative value at 5.
				int decimals = 0;
				// The outer switch picks the unit the text is in now. The inner switch picks the
				// unit selected. Indexes outside 0–3 fall to default and leave the text alone.
				switch (flowPressurePreviousIndex)
				{
				case 0:
					switch (cmbPressureUnits.SelectedIndex)
					{
					// Same unit: only re-rounds the current text by its size.
					case 0:
						if (double.Parse(txtFlowingPressure.Text) > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text), decimals).ToString();
						break;
					case 1:
						// Every check parses the text again. A text double.Parse can't read,
						// including an empty box, throws a FormatException before anything is
						// written.
						if (double.Parse(txtFlowingPressure.Text) * 145.0377 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 145.0377 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 145.0377 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 145.0377, decimals).ToString();
						break;
					case 2:
						if (double.Parse(txtFlowingPressure.Text) * 10.0 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 10.0 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 10.0 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 10.0, decimals).ToString();
						break;
					case 3:
						if (double.Parse(txtFlowingPressure.Text) * 10.19716 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 10.19716 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 10.19716 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 10.19716, decimals).ToString();
						break;
					default:
						break;
					}
					break;
				case 1:
					switch (cmbPressureUnits.SelectedIndex)
					{
					case 0:
						// Example: 500 with previous index 1 and new index 0 gives 500 ×
						// 0.006894757 = 3.4473785, which is below 100 and so shows as 3.44738.
						if (double.Parse(txtFlowingPressure.Text) * 0.006894757 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.006894757 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.006894757 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 0.006894757, decimals).ToString();
						break;
					case 1:
						if (double.Parse(txtFlowingPressure.Text) > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text), decimals).ToString();
						break;
					case 2:
						if (double.Parse(txtFlowingPressure.Text) * 0.06894757 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.06894757 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.06894757 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 0.06894757, decimals).ToString();
						break;
					case 3:
						if (double.Parse(txtFlowingPressure.Text) * 0.07030696 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.07030696 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.07030696 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 0.07030696, decimals).ToString();
						break;
					default:
						break;
					}
					break;
				case 2:
					switch (cmbPressureUnits.SelectedIndex)
					{
					case 0:
						if (double.Parse(txtFlowingPressure.Text) * 0.1 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.1 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.1 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 0.1, decimals).ToString();
						break;
					case 1:
						if (double.Parse(txtFlowingPressure.Text) * 14.50377 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 14.50377 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 14.50377 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 14.50377, decimals).ToString();
						break;
					case 2:
						if (double.Parse(txtFlowingPressure.Text) > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text), decimals).ToString();
						break;
					case 3:
						if (double.Parse(txtFlowingPressure.Text) * 1.019716 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 1.019716 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 1.019716 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 1.019716, decimals).ToString();
						break;
					default:
						break;
					}
					break;
				case 3:
					switch (cmbPressureUnits.SelectedIndex)
					{
					case 0:
						if (double.Parse(txtFlowingPressure.Text) * 0.0980665 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.0980665 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.0980665 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 0.0980665, decimals).ToString();
						break;
					case 1:
						if (double.Parse(txtFlowingPressure.Text) * 14.22334 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 14.22334 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 14.22334 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 14.22334, decimals).ToString();
						break;
					case 2:
						if (double.Parse(txtFlowingPressure.Text) * 0.980665 > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.980665 <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) * 0.980665 < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text) * 0.980665, decimals).ToString();
						break;
					case 3:
						if (double.Parse(txtFlowingPressure.Text) > 1000.0)
						{
							decimals = 3;
						}
						if (double.Parse(txtFlowingPressure.Text) <= 1000.0)
						{
							decimals = 4;
						}
						if (double.Parse(txtFlowingPressure.Text) < 100.0)
						{
							decimals = 5;
						}
						txtFlowingPressure.Text = Math.Round(double.Parse(txtFlowingPressure.Text), decimals).ToString();
						break;
					default:
						break;
					}
					break;
				default:
					break;
				}
			}
			// Stored even when convert is off, so the next change converts from the unit now
			// shown.
			flowPressurePreviousIndex = cmbPressureUnits.SelectedIndex;
		}

		/// <summary>
		/// The atmospheric and base pressures are absolute. The shown value is turned into psia
		/// through the previous unit, then written out in the new unit with its own decimal places
		/// (MPa 6, psia 3, bar 5, kgf/cm² 5). Returns the value in psia.
		/// </summary>
		private double ConvertAbsolutePressure(TextBox box, int previousIndex, int newIndex)
		{
			// Parses the box in the old unit and brings it to psia through Units.ConvertPressure,
			// which the two absolute-pressure handlers share.
			double psia = Units.ConvertPressure(double.Parse(box.Text), (Units.PressureUnits)previousIndex, Units.PressureUnits.PSIA, 0.0);
			// Converts psia to the new unit and rounds with the places array indexed by the new
			// unit. The array has four entries, so an index outside 0–3 throws.
			box.Text = Math.Round(Units.ConvertPressure(psia, Units.PressureUnits.PSIA, (Units.PressureUnits)newIndex, 0.0), new[] { 6, 3, 5, 5 }[newIndex]).ToString();
			return psia;
		}

		private void cmbAtmUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// Keeps the psia value in atmosphericPressurePSI so other code can use a unit-free
				// figure. The box itself shows the new unit.
				atmosphericPressurePSI = ConvertAbsolutePressure(txtAtmosphericPreassure, atmosphericPressurePreviousIndex, cmbAtmUnits.SelectedIndex);
			}
			// Updated outside the convert check, so the next conversion starts from the unit now
			// shown.
			atmosphericPressurePreviousIndex = cmbAtmUnits.SelectedIndex;
		}

		private void cmbBasePressureUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// basePressurePSIA is refreshed only when convert is on. With convert off it keeps
				// its last converted value.
				basePressurePSIA = ConvertAbsolutePressure(txtBasePreasure, basePressurePreviousIndex, cmbBasePressureUnits.SelectedIndex);
			}
			basePressurePreviousIndex = cmbBasePressureUnits.SelectedIndex;
		}

		/// <summary>
		/// Max. DP is kept in inches of water. Decimal places: inH2O 3, kPa 4, mbar 3.
		/// </summary>
		private void cmbDPUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// The old unit comes from maxDPPreviousIndex, so that field must match the unit
				// the text is really in. The result is kept in maxDPinch.
				maxDPinch = Units.ConvertDP(double.Parse(txtMaxDP.Text), (Units.DPUnits)maxDPPreviousIndex, Units.DPUnits.IN_H2O);
				// The places array has three entries, one per DP unit. A fourth combo entry would
				// throw IndexOutOfRangeException.
				txtMaxDP.Text = Math.Round(Units.ConvertDP(maxDPinch, Units.DPUnits.IN_H2O, (Units.DPUnits)cmbDPUnits.SelectedIndex), new[] { 3, 4, 3 }[cmbDPUnits.SelectedIndex]).ToString();
			}
			maxDPPreviousIndex = cmbDPUnits.SelectedIndex;
		}

		private void cmbTempBaseUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// Brings the text to °F in baseTemperatureF. Index 0 is read as Celsius (×9/5 +
				// 32), 1 as Rankine (−459.67), 2 and any unknown index as Fahrenheit, and 3 as
				// Kelvin (×9/5 − 459.67). For example, 15 at index 0 gives 59 °F.
				switch (baseTemperaturePreviousIndex)
				{
				case 0:
					baseTemperatureF = double.Parse(txtBaseTemperature.Text) * 9.0 / 5.0 + 32.0;
					break;
				case 1:
					baseTemperatureF = double.Parse(txtBaseTemperature.Text) - 459.67;
					break;
				// The default label sits with case 2, so an unexpected index is taken as
				// Fahrenheit rather than skipped.
				case 2:
				default:
					baseTemperatureF = double.Parse(txtBaseTemperature.Text);
					break;
				case 3:
					baseTemperatureF = double.Parse(txtBaseTemperature.Text);
					baseTemperatureF *= 9.0;
					baseTemperatureF /= 5.0;
					baseTemperatureF -= 459.67;
					break;
				}
				// Writes the °F value out in the new unit, rounded to 3 places. A read-only box
				// keeps its text, but baseTemperatureF has still been updated above.
				switch (cmbTempBaseUnits.SelectedIndex)
				{
				case 0:
					if (!txtBaseTemperature.ReadOnly)
					{
						txtBaseTemperature.Text = Math.Round((baseTemperatureF - 32.0) * 5.0 / 9.0, 3).ToString();
					}
					break;
				case 1:
					if (!txtBaseTemperature.ReadOnly)
					{
						txtBaseTemperature.Text = Math.Round(baseTemperatureF + 459.67, 3).ToString();
					}
					break;
				case 2:
					if (!txtBaseTemperature.ReadOnly)
					{
						txtBaseTemperature.Text = Math.Round(baseTemperatureF, 3).ToString();
					}
					break;
				case 3:
				default:
					if (!txtBaseTemperature.ReadOnly)
					{
						// The Kelvin output is computed in place on baseTemperatureF, as (F +
						// 459.67) × 5/9. For example, 59 °F gives 288.15.
						baseTemperatureF += 459.67;
						baseTemperatureF *= 5.0;
						baseTemperatureF /= 9.0;
						txtBaseTemperature.Text = Math.Round(baseTemperatureF, 3).ToString();
					}
					break;
				}
			}
			baseTemperaturePreviousIndex = cmbTempBaseUnits.SelectedIndex;
		}

		private void cmbTemperatureUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// Same °F round trip as the base temperature, kept in flowTemperatureF and keyed
				// by flowTemperaturePreviousindex.
				switch (flowTemperaturePreviousindex)
				{
				case 0:
					flowTemperatureF = double.Parse(txtFlowingTemperature.Text) * 9.0 / 5.0 + 32.0;
					break;
				case 1:
					flowTemperatureF = double.Parse(txtFlowingTemperature.Text) - 459.67;
					break;
				case 2:
				default:
					flowTemperatureF = double.Parse(txtFlowingTemperature.Text);
					break;
				case 3:
					flowTemperatureF = double.Parse(txtFlowingTemperature.Text);
					flowTemperatureF *= 9.0;
					flowTemperatureF /= 5.0;
					flowTemperatureF -= 459.67;
					break;
				}
				switch (cmbTemperatureUnits.SelectedIndex)
				{
				case 0:
					if (!txtFlowingTemperature.ReadOnly)
					{
						txtFlowingTemperature.Text = Math.Round((flowTemperatureF - 32.0) * 5.0 / 9.0, 3).ToString();
					}
					break;
				case 1:
					if (!txtFlowingTemperature.ReadOnly)
					{
						txtFlowingTemperature.Text = Math.Round(flowTemperatureF + 459.67, 3).ToString();
					}
					break;
				case 2:
					if (!txtFlowingTemperature.ReadOnly)
					{
						txtFlowingTemperature.Text = Math.Round(flowTemperatureF, 3).ToString();
					}
					break;
				case 3:
				default:
					if (!txtFlowingTemperature.ReadOnly)
					{
						// Kelvin output is worked out in the field itself before it is written, as
						// in the other temperature handlers.
						flowTemperatureF += 459.67;
						flowTemperatureF *= 5.0;
						flowTemperatureF /= 9.0;
						txtFlowingTemperature.Text = Math.Round(flowTemperatureF, 3).ToString();
					}
					break;
				}
			}
			flowTemperaturePreviousindex = cmbTemperatureUnits.SelectedIndex;
		}

		private void cmbViscosityUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// Brings the text to centipoise. Index 0 is multiplied by 1000, so 0.001 there
				// becomes 1 cp. Index 1 is already centipoise. Any other index leaves viscosityCp
				// at its last value.
				switch (viscosityPreviousIndex)
				{
				case 0:
					viscosityCp = double.Parse(txtViscosity.Text) * 1000.0;
					break;
				case 1:
					viscosityCp = double.Parse(txtViscosity.Text);
					break;
				}
				// Index 0 shows centipoise divided by 1000 to 6 places, so small values stay
				// readable. Index 1 shows 3 places.
				switch (cmbViscosityUnits.SelectedIndex)
				{
				case 0:
					if (!txtViscosity.ReadOnly)
					{
						txtViscosity.Text = Math.Round(viscosityCp / 1000.0, 6).ToString();
					}
					break;
				case 1:
					if (!txtViscosity.ReadOnly)
					{
						txtViscosity.Text = Math.Round(viscosityCp, 3).ToString();
					}
					break;
				}
			}
			viscosityPreviousIndex = cmbViscosityUnits.SelectedIndex;
		}

		/// <summary>
		/// The pipe and bore IDs share the length unit and are kept in inches, with index 1
		/// dividing by 25.4.
		/// </summary>
		private void cmbVenturiLengthUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// Index 1 means 25.4 per inch and any other index means 1, so 50.8 in the old unit
				// becomes 2 inches and is then multiplied back by the new factor.
				double previousPerInch = venturiPipeIDPreviousIndex == 1 ? 25.4 : 1.0;
				double perInch = cmbVenturiLengthUnits.SelectedIndex == 1 ? 25.4 : 1.0;
				// Both boxes are read with the pipe's previous index, because the two IDs share
				// one combo and one stored previous index.
				venturiPipeIDInch = double.Parse(txtVenturiPipeID.Text) / previousPerInch;
				venturiBoreIDInch = double.Parse(txtVenturiBoreID.Text) / previousPerInch;
				txtVenturiPipeID.Text = Math.Round(venturiPipeIDInch * perInch, 4).ToString();
				txtVenturiBoreID.Text = Math.Round(venturiBoreIDInch * perInch, 4).ToString();
			}
			// Storing only the pipe's previous index is enough, since the bore ID is always
			// converted alongside it.
			venturiPipeIDPreviousIndex = cmbVenturiLengthUnits.SelectedIndex;
		}

		private void cmbVenturiBoreTempUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// Same Celsius/Rankine/Fahrenheit/Kelvin-to-°F mapping as the other temperature
				// handlers, held in venturiBRefTempF.
				switch (venturiBRefTempPreviousIndex)
				{
				case 0:
					venturiBRefTempF = double.Parse(txtVenturiBoreTemp.Text) * 9.0 / 5.0 + 32.0;
					break;
				case 1:
					venturiBRefTempF = double.Parse(txtVenturiBoreTemp.Text) - 459.67;
					break;
				case 2:
				default:
					venturiBRefTempF = double.Parse(txtVenturiBoreTemp.Text);
					break;
				case 3:
					venturiBRefTempF = double.Parse(txtVenturiBoreTemp.Text);
					venturiBRefTempF *= 9.0;
					venturiBRefTempF /= 5.0;
					venturiBRefTempF -= 459.67;
					break;
				}
				switch (cmbVenturiBoreTempUnits.SelectedIndex)
				{
				case 0:
					if (!txtVenturiBoreTemp.ReadOnly)
					{
						txtVenturiBoreTemp.Text = Math.Round((venturiBRefTempF - 32.0) * 5.0 / 9.0, 3).ToString();
					}
					break;
				case 1:
					if (!txtVenturiBoreTemp.ReadOnly)
					{
						txtVenturiBoreTemp.Text = Math.Round(venturiBRefTempF + 459.67, 3).ToString();
					}
					break;
				case 2:
					if (!txtVenturiBoreTemp.ReadOnly)
					{
						txtVenturiBoreTemp.Text = Math.Round(venturiBRefTempF, 3).ToString();
					}
					break;
				case 3:
				default:
					if (!txtVenturiBoreTemp.ReadOnly)
					{
						venturiBRefTempF += 459.67;
						venturiBRefTempF *= 5.0;
						venturiBRefTempF /= 9.0;
						txtVenturiBoreTemp.Text = Math.Round(venturiBRefTempF, 3).ToString();
					}
					break;
				}
			}
			venturiBRefTempPreviousIndex = cmbVenturiBoreTempUnits.SelectedIndex;
		}

		private void MeterToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Only with linearization off is the single discharge coefficient checked, against 0
			// to 1.1. With linearization on, the table is used and the box is disabled.
			if (!chkCdLinarization.Checked && !ValidateUserEntry(txtDischargeCoeff, "Discharge Coefficient", ref UserData.Cd, RangeType.FULL_RANGE, 0.0, 1.1))
			{
				// Two Escape keystrokes are queued before focus moves to the coefficient box, so
				// the user lands on the failed entry.
				SendKeys.Send("{ESC}");
				SendKeys.Send("{ESC}");
				txtDischargeCoeff.Focus();
			}
		}

		private void SmartConeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The four meter menu items differ only in the item, panel and group box title they
			// hand to SelectMeter.
			SelectMeter(SmartConeToolStripMenuItem, panelSmartCone, "SmartCone Information");
		}

		private void VenturiToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SelectMeter(VenturiToolStripMenuItem, panelVenturi, "Venturi Information");
		}

		private void orificeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SelectMeter(orificeToolStripMenuItem, panelOriffice, "Orifice Information");
		}

		private void pitotTubeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SelectMeter(pitotTubeToolStripMenuItem, panelPitot, "Pitot Tube Information");
		}

		/// <summary>
		/// Checks the item and shows its panel only. Moving between the cone and the other meters
		/// keeps each family's discharge coefficient and linearization apart.
		/// </summary>
		private void SelectMeter(ToolStripMenuItem item, Panel panel, string title)
		{
			// Read before any Checked flag changes below. Reading it after the loop would always
			// report the new meter.
			bool wasCone = SmartConeToolStripMenuItem.Checked;
			bool toCone = item == SmartConeToolStripMenuItem;
			// Only a move between the cone and a non-cone meter swaps values. Venturi, orifice and
			// pitot share one saved coefficient and flag, so moving among them keeps the box as it
			// is.
			if (wasCone != toCone)
			{
				if (wasCone)
				{
					// Saves the outgoing family's entry before the incoming family's saved values
					// overwrite the box and checkbox.
					DischargeSmartCone = txtDischargeCoeff.Text;
					LinarizationSmartCone = chkCdLinarization.Checked;
				}
				else
				{
					DischargeVenturi = txtDischargeCoeff.Text;
					LinarizationVenturi = chkCdLinarization.Checked;
				}
				txtDischargeCoeff.Text = toCone ? DischargeSmartCone : DischargeVenturi;
				// Setting Checked here raises the checkbox's CheckedChanged when the value
				// differs, so the linearization UI follows the restored flag.
				chkCdLinarization.Checked = toCone ? LinarizationSmartCone : LinarizationVenturi;
			}
			// Exactly one menu item ends up checked and exactly one panel visible, matched by
			// reference to the arguments.
			foreach (ToolStripMenuItem meter in new[] { SmartConeToolStripMenuItem, VenturiToolStripMenuItem, orificeToolStripMenuItem, pitotTubeToolStripMenuItem })
				meter.Checked = meter == item;
			foreach (Panel meterPanel in new[] { panelSmartCone, panelVenturi, panelOriffice, panelPitot })
				meterPanel.Visible = meterPanel == panel;
			SmartConeInformationGroupBox.Text = title;
			// Called last, after the checks are set, so the isentropic-exponent rule sees whether
			// the pitot item is now checked. The null sender and args are not used there.
			cmbFluid_SelectedIndexChanged(null, null);
		}

		/// <summary>
		/// Enables the inputs that the chosen fluid uses. The pitot tube takes no isentropic
		/// exponent.
		/// </summary>
		private void cmbFluid_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Compares the combo index against Fluidstates values, so the combo items must stay in
			// the enum's order.
			int fluid = cmbFluidType.SelectedIndex;
			UpdateFluidTypeTabs();
			txtHeatValue.Enabled = cmbHeatValUnits.Enabled = fluid == (int)Fluidstates.GAS;
			txtSteamQ.Enabled = fluid == (int)Fluidstates.STEAM;
			bool liquid = fluid == (int)Fluidstates.LIQUID;
			txtFlowDensityOverrideLiquid.Enabled = cmbFlowDensityOverrideUnitsLiquid.Enabled = liquid;
			txtBaseDensityOverrideLiquid.Enabled = cmbBaseDensityOverrideUnitsLiquid.Enabled = liquid;
			// Liquids use the liquid density override inputs. Every other fluid uses the general
			// override inputs along with their enable checkboxes.
			chkFlowDensityOverrideEnable.Enabled = txtFlowDensityOverride.Enabled = cmbFlowDensityOverrideUnits.Enabled = !liquid;
			chkBaseDensityOverrideEnable.Enabled = txtBaseDensityOverride.Enabled = cmbBaseDensityOverrideUnits.Enabled = !liquid;
			// Enabled only for non-liquid fluids while the pitot tube is not the selected meter.
			txtIsentropicExponent.Enabled = !liquid && !pitotTubeToolStripMenuItem.Checked;
		}

		/// <summary>
		/// The AGA8 composition tabs are only for natural gas by composition.
		/// </summary>
		private void UpdateFluidTypeTabs()
		{
			tabFluids.Visible = cmbFluidType.SelectedIndex == (int)Fluidstates.GAS;
		}

		private void chkDischardeCoeffLinarization_CheckedChanged(object sender, EventArgs e)
		{
			// The two controls are opposites: a fixed coefficient in the text box, or the
			// parameter grid when linearization is checked.
			txtDischargeCoeff.Enabled = !chkCdLinarization.Checked;
			dataMeterParams.Visible = chkCdLinarization.Checked;
		}

		private void txtFlowDensityOverride_TextChanged(object sender, EventArgs e)
		{
			// Checked on every text change, but only while the override is enabled.
			// ValidateUserEntry writes into UserData.FlowDensityOverride through the ref argument
			// and is limited to 0–9999.
			if (chkFlowDensityOverrideEnable.Checked && !ValidateUserEntry(txtFlowDensityOverride, "Flow Density Override", ref UserData.FlowDensityOverride, RangeType.FULL_RANGE, 0.0, 9999.0))
			{
				// Setting the text to "0" raises TextChanged again, so this handler reruns with
				// the reset value.
				txtFlowDensityOverride.Text = "0";
				UserData.FlowDensityOverride = 0.0;
			}
		}

		private void txtBaseDensityOverride_TextChanged(object sender, EventArgs e)
		{
			// Same check and reset as the flow density override, applied to the base override and
			// UserData.BaseDensityOverride.
			if (chkBaseDensityOverrideEnable.Checked && !ValidateUserEntry(txtBaseDensityOverride, "Base Density Override", ref UserData.BaseDensityOverride, RangeType.FULL_RANGE, 0.0, 9999.0))
			{
				txtBaseDensityOverride.Text = "0";
				UserData.BaseDensityOverride = 0.0;
			}
		}

		private void cmbPitotLengthUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// Index 1 is millimetres (÷25.4). Index 0 and any other index are taken as inches
				// and kept in pitotPipeIDInch.
				switch (pitotPipeIDPreviousIndex)
				{
				case 0:
				default:
					pitotPipeIDInch = double.Parse(txtPitotPipeID.Text);
					break;
				case 1:
					pitotPipeIDInch = double.Parse(txtPitotPipeID.Text) / 25.4;
					break;
				}
				// Besides converting the ID to 4 places, this writes a fixed thermal expansion
				// default for the unit system, replacing whatever was typed unless the box is
				// read-only.
				switch (cmbPitotLengthUnits.SelectedIndex)
				{
				case 0:
				default:
					if (!txtPitotPipeID.ReadOnly)
					{
						txtPitotPipeID.Text = Math.Round(pitotPipeIDInch, 4).ToString();
					}
					if (!txtPitotThermalExp.ReadOnly)
					{
						txtPitotThermalExp.Text = "9.25";
					}
					// The units label changes even when the boxes are read-only, so it always
					// names the selected system.
					label108.Text = "in/in-°F";
					break;
				case 1:
					if (!txtPitotPipeID.ReadOnly)
					{
						txtPitotPipeID.Text = Math.Round(pitotPipeIDInch * 25.4, 4).ToString();
					}
					if (!txtPitotThermalExp.ReadOnly)
					{
						txtPitotThermalExp.Text = "16.7";
					}
					label108.Text = "mm/mm-°C";
					break;
				}
			}
			pitotPipeIDPreviousIndex = cmbPitotLengthUnits.SelectedIndex;
		}

		private void cmbPitotThermalExpCoeff_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void cmbPitotRefTempUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// Same °F round trip as the other temperature handlers, held in pitotRefTemp and
				// keyed by pitotRefTempPreviousIndex.
				switch (pitotRefTempPreviousIndex)
				{
				case 0:
					pitotRefTemp = double.Parse(txtPitotRefTemp.Text) * 9.0 / 5.0 + 32.0;
					break;
				case 1:
					pitotRefTemp = double.Parse(txtPitotRefTemp.Text) - 459.67;
					break;
				case 2:
				default:
					pitotRefTemp = double.Parse(txtPitotRefTemp.Text);
					break;
				case 3:
					pitotRefTemp = double.Parse(txtPitotRefTemp.Text);
					pitotRefTemp *= 9.0;
					pitotRefTemp /= 5.0;
					pitotRefTemp -= 459.67;
					break;
				}
				switch (cmbPitotRefTempUnits.SelectedIndex)
				{
				case 0:
					if (!txtPitotRefTemp.ReadOnly)
					{
						txtPitotRefTemp.Text = Math.Round((pitotRefTemp - 32.0) * 5.0 / 9.0, 3).ToString();
					}
					break;
				case 1:
					if (!txtPitotRefTemp.ReadOnly)
					{
						txtPitotRefTemp.Text = Math.Round(pitotRefTemp + 459.67, 3).ToString();
					}
					break;
				case 2:
					if (!txtPitotRefTemp.ReadOnly)
					{
						txtPitotRefTemp.Text = Math.Round(pitotRefTemp, 3).ToString();
					}
					break;
				case 3:
				default:
					if (!txtPitotRefTemp.ReadOnly)
					{
						pitotRefTemp += 459.67;
						pitotRefTemp *= 5.0;
						pitotRefTemp /= 9.0;
						txtPitotRefTemp.Text = Math.Round(pitotRefTemp, 3).ToString();
					}
					break;
				}
			}
			pitotRefTempPreviousIndex = cmbPitotRefTempUnits.SelectedIndex;
		}

		private void cmbOrificeLengthUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// Pipe and orifice IDs share one combo and one previous index. Index 1 divides
				// both by 25.4, and anything else is taken as inches.
				switch (orificePipeIDPreviousIndex)
				{
				case 0:
				default:
					orificePipeIDInch = double.Parse(txtOrificePipeID.Text);
					orificeOrificeIDInch = double.Parse(txtOrificeOrificeID.Text);
					break;
				case 1:
					orificePipeIDInch = double.Parse(txtOrificePipeID.Text) / 25.4;
					orificeOrificeIDInch = double.Parse(txtOrificeOrificeID.Text) / 25.4;
					break;
				}
				// Switching unit system also resets both thermal coefficient boxes to fixed
				// defaults and moves both reference temperature combos to a matching temperature
				// unit.
				switch (cmbOrificeLengthUnits.SelectedIndex)
				{
				case 0:
				default:
					if (!txtOrificePipeID.ReadOnly)
					{
						txtOrificePipeID.Text = Math.Round(orificePipeIDInch, 4).ToString();
					}
					if (!txtOrificeOrificeID.ReadOnly)
					{
						txtOrificeOrificeID.Text = Math.Round(orificeOrificeIDInch, 4).ToString();
					}
					if (!txtOrificePipeThermalCoef.ReadOnly)
					{
						txtOrificePipeThermalCoef.Text = "6.20";
					}
					if (!txtOrificeOrificeThermalCoef.ReadOnly)
					{
						txtOrificeOrificeThermalCoef.Text = "9.25";
					}
					// Setting SelectedIndex raises that combo's SelectedIndexChanged when the
					// index really changes. This happens while convert is still on, so the
					// reference temperature boxes get rewritten as a result.
					cmbOrificeRefTempPipe.SelectedIndex = 2;
					cmbOrificeRefTempOrifice.SelectedIndex = 2;
					label114.Text = "inch";
					label115.Text = "in/in-°F";
					label116.Text = "in/in-°F";
					break;
				case 1:
					if (!txtOrificePipeID.ReadOnly)
					{
						txtOrificePipeID.Text = Math.Round(orificePipeIDInch * 25.4, 4).ToString();
					}
					if (!txtOrificeOrificeID.ReadOnly)
					{
						txtOrificeOrificeID.Text = Math.Round(orificeOrificeIDInch * 25.4, 4).ToString();
					}
					if (!txtOrificePipeThermalCoef.ReadOnly)
					{
						txtOrificePipeThermalCoef.Text = "11.20";
					}
					if (!txtOrificeOrificeThermalCoef.ReadOnly)
					{
						txtOrificeOrificeThermalCoef.Text = "16.7";
					}
					cmbOrificeRefTempPipe.SelectedIndex = 0;
					cmbOrificeRefTempOrifice.SelectedIndex = 0;
					label114.Text = "mm";
					label115.Text = "mm/mm-°C";
					label116.Text = "mm/mm-°C";
					break;
				}
			}
			orificePipeIDPreviousIndex = cmbOrificeLengthUnits.SelectedIndex;
		}

		private void cmbOrificeRefTempPipe_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// Converts the pipe reference temperature to °F in
				// orificereferenceTemperaturePipe. A change made from the length-unit handler goes
				// through this same path.
				switch (orificeReftempPipePreviousIndex)
				{
				case 0:
					orificereferenceTemperaturePipe = double.Parse(txtOrificeRefTempPipe.Text) * 9.0 / 5.0 + 32.0;
					break;
				case 1:
					orificereferenceTemperaturePipe = double.Parse(txtOrificeRefTempPipe.Text) - 459.67;
					break;
				case 2:
				default:
					orificereferenceTemperaturePipe = double.Parse(txtOrificeRefTempPipe.Text);
					break;
				case 3:
					orificereferenceTemperaturePipe = double.Parse(txtOrificeRefTempPipe.Text);
					orificereferenceTemperaturePipe *= 9.0;
					orificereferenceTemperaturePipe /= 5.0;
					orificereferenceTemperaturePipe -= 459.67;
					break;
				}
				switch (cmbOrificeRefTempPipe.SelectedIndex)
				{
				case 0:
					if (!txtOrificeRefTempPipe.ReadOnly)
					{
						txtOrificeRefTempPipe.Text = Math.Round((orificereferenceTemperaturePipe - 32.0) * 5.0 / 9.0, 3).ToString();
					}
					break;
				case 1:
					if (!txtOrificeRefTempPipe.ReadOnly)
					{
						txtOrificeRefTempPipe.Text = Math.Round(orificereferenceTemperaturePipe + 459.67, 3).ToString();
					}
					break;
				case 2:
					if (!txtOrificeRefTempPipe.ReadOnly)
					{
						txtOrificeRefTempPipe.Text = Math.Round(orificereferenceTemperaturePipe, 3).ToString();
					}
					break;
				case 3:
				default:
					if (!txtOrificeRefTempPipe.ReadOnly)
					{
						orificereferenceTemperaturePipe += 459.67;
						orificereferenceTemperaturePipe *= 5.0;
						orificereferenceTemperaturePipe /= 9.0;
						txtOrificeRefTempPipe.Text = Math.Round(orificereferenceTemperaturePipe, 3).ToString();
					}
					break;
				}
			}
			orificeReftempPipePreviousIndex = cmbOrificeRefTempPipe.SelectedIndex;
		}

		private void cmbOrificeRefTempOrifice_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (convert)
			{
				// Same °F round trip for the orifice plate's reference temperature, keyed by
				// orificeReftempOrificePreviousIndex.
				switch (orificeReftempOrificePreviousIndex)
				{
				case 0:
					orificereferenceTemperatureOrifice = double.Parse(txtOrificeRefTempOrifice.Text) * 9.0 / 5.0 + 32.0;
					break;
				case 1:
					orificereferenceTemperatureOrifice = double.Parse(txtOrificeRefTempOrifice.Text) - 459.67;
					break;
				case 2:
				default:
					orificereferenceTemperatureOrifice = double.Parse(txtOrificeRefTempOrifice.Text);
					break;
				case 3:
					orificereferenceTemperatureOrifice = double.Parse(txtOrificeRefTempOrifice.Text);
					orificereferenceTemperatureOrifice *= 9.0;
					orificereferenceTemperatureOrifice /= 5.0;
					orificereferenceTemperatureOrifice -= 459.67;
					break;
				}
				switch (cmbOrificeRefTempOrifice.SelectedIndex)
				{
				case 0:
					if (!txtOrificeRefTempOrifice.ReadOnly)
					{
						txtOrificeRefTempOrifice.Text = Math.Round((orificereferenceTemperatureOrifice - 32.0) * 5.0 / 9.0, 3).ToString();
					}
					break;
				case 1:
					if (!txtOrificeRefTempOrifice.ReadOnly)
					{
						txtOrificeRefTempOrifice.Text = Math.Round(orificereferenceTemperatureOrifice + 459.67, 3).ToString();
					}
					break;
				case 2:
					if (!txtOrificeRefTempOrifice.ReadOnly)
					{
						txtOrificeRefTempOrifice.Text = Math.Round(orificereferenceTemperatureOrifice, 3).ToString();
					}
					break;
				case 3:
				default:
					if (!txtOrificeRefTempOrifice.ReadOnly)
					{
						orificereferenceTemperatureOrifice += 459.67;
						orificereferenceTemperatureOrifice *= 5.0;
						orificereferenceTemperatureOrifice /= 9.0;
						txtOrificeRefTempOrifice.Text = Math.Round(orificereferenceTemperatureOrifice, 3).ToString();
					}
					break;
				}
			}
			orificeReftempOrificePreviousIndex = cmbOrificeRefTempOrifice.SelectedIndex;
		}

		private void cmbFlowDensityOverrideUnitsLiquid_SelectedIndexChanged(object sender, EventArgs e)
		{
			string format = "";
			double density;
			// While checkOpenedFlowing is set, the text is taken as already in the selected unit
			// and is only reformatted. Otherwise Units.ConvertDensity converts it from the
			// previous unit. The convert flag plays no part here.
			if (checkOpenedFlowing)
			{
				density = double.Parse(txtFlowDensityOverrideLiquid.Text);
			}
			else
			{
				density = Units.ConvertDensity(double.Parse(txtFlowDensityOverrideLiquid.Text), (Units.DensityUnits)previousFlowDensityOverrideLiquidIndex, (Units.DensityUnits)cmbFlowDensityOverrideUnitsLiquid.SelectedIndex);
			}
			// Picks more decimal places for smaller values: up to 4 from 100 up, 5 from 10 to 100,
			// 6 below 10, and 7 below 1 (the last check overrides the one before). The # digits
			// drop trailing zeros, so 998.2 shows as "998.2".
			if (density >= 100.0)
			{
				format = "{0:0.####}";
			}
			if (density >= 10.0 && density < 100.0)
			{
				format = "{0:0.#####}";
			}
			if (density < 10.0)
			{
				format = "{0:0.######}";
			}
			if (density < 1.0)
			{
				format = "{0:0.#######}";
			}
			txtFlowDensityOverrideLiquid.Text = string.Format(format, density);
			// Stored after the text is rewritten, so the next change converts from the unit just
			// shown.
			previousFlowDensityOverrideLiquidIndex = cmbFlowDensityOverrideUnitsLiquid.SelectedIndex;
		}

		private void cmbBaseDensityOverrideUnitsLiquid_SelectedIndexChanged(object sender, EventArgs e)
		{
			string format = "";
			double density;
			// Same as the flowing liquid handler, using checkOpenedBase to skip conversion and
			// previousBaseDensityOverrideLiquidIndex as the old unit.
			if (checkOpenedBase)
			{
				density = double.Parse(txtBaseDensityOverrideLiquid.Text);
			}
			else
			{
				density = Units.ConvertDensity(double.Parse(txtBaseDensityOverrideLiquid.Text), (Units.DensityUnits)previousBaseDensityOverrideLiquidIndex, (Units.DensityUnits)cmbBaseDensityOverrideUnitsLiquid.SelectedIndex);
			}
			// Same size-based format as the flowing density. A negative value passes both "below"
			// checks and ends with 7 places.
			if (density >= 100.0)
			{
				format = "{0:0.####}";
			}
			if (density >= 10.0 && density < 100.0)
			{
				format = "{0:0.#####}";
			}
			if (density < 10.0)
			{
				format = "{0:0.######}";
			}
			if (density < 1.0)
			{
				format = "{0:0.#######}";
			}
			txtBaseDensityOverrideLiquid.Text = string.Format(format, density);
			previousBaseDensityOverrideLiquidIndex = cmbBaseDensityOverrideUnitsLiquid.SelectedIndex;
		}
	}
}
