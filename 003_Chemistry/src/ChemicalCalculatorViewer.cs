/*
 * Draws the results of molecular calculators onto a 2D function plot. Add registers calculators
 * and subscribes to their PropertyChanged event, so any change triggers Refresh. Render then
 * recalculates each registered calculator and draws it as a text value, a set of bars or a
 * polyline, depending on the result types it reports. Plot coordinates reach screen pixels through
 * Viewer.DoProjection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Mathematics;

namespace Chemistry
{
	public class ChemicalCalculatorViewer : FunctionViewer2D
	{

		/// <summary>
		/// Holds only molecular calculators, and each one is recalculated on every render.
		/// </summary>
		List<MolecularCalculator<double>> molecularCalculators = new List<MolecularCalculator<double>>(5);

		public ChemicalCalculatorViewer()
		{

		}

		/// <summary>
		/// Accepts any calculator but keeps only MolecularCalculator instances, and others pass
		/// without effect. The axis labels follow the most recently added molecular calculator.
		/// </summary>
		public void Add( ChemicalCalculator<double> calculator )
		{

			if (calculator == null) throw new ArgumentNullException( "ChemicalCalculatorPanel.Add.calculator" );

			if (calculator is MolecularCalculator<double> )
			{
				MolecularCalculator<double> mc = calculator as MolecularCalculator<double>;

				molecularCalculators.Add(mc);

				mc.PropertyChanged +=new EventHandler(MolecularCalculator_PropertyChanged);

				LabelXAxis = mc.LabelX;
				LabelYAxis = mc.LabelY;
			}


		}

		public bool Contains( MolecularCalculator<double> calculator )
		{
			return molecularCalculators.Contains( calculator );
		}

		/// <summary>
		/// Redraws the whole plot, and Render recalculates every registered calculator, not only
		/// the sender.
		/// </summary>
		public void MolecularCalculator_PropertyChanged( object sender, EventArgs e )
		{
			Refresh();
		}

		protected override void Render( Graphics graphics )
		{

			// Base rendering runs first so that the calculator output is painted over what the
			// base class draws.
			base.Render(graphics);

			for (int i = 0; i < molecularCalculators.Count; i++)
			{
				MolecularCalculator<double> calc = molecularCalculators[i];

				ResultType[] resultTypes = calc.GetResultTypes();

				switch (GetPrimaryResultType(resultTypes))
				{
					case ResultType.Scalar:
						RenderAsScalar( graphics, calc );
						break;

					case ResultType.Vector:
						RenderAsVector(graphics, calc);
						break;

					case ResultType.Function:
						RenderAsFunction(graphics, calc);
						break;
				}

			}
		}

		/// <summary>
		/// Picks the richest result type present, preferring Function, then Vector, then Scalar. An
		/// empty array yields Scalar.
		/// </summary>
		private ResultType GetPrimaryResultType( ResultType[] resultTypes )
		{
			foreach (ResultType type in resultTypes)
			{
				if (type == ResultType.Function) return (type);
			}

			foreach (ResultType type in resultTypes)
			{
				if (type == ResultType.Vector) return (type);
			}

			return (ResultType.Scalar);
		}

		private void RenderAsScalar( Graphics graphics, MolecularCalculator<double> molecularCalculator )
		{
			molecularCalculator.Calculate();

			double value = molecularCalculator.GetResult();

			Brush textBrush = Brushes.Blue;

			Font font = new Font("Arial", 10);

			// The value is placed at the top-left corner with three decimals, so 1.23456 shows as
			// 1.235.
			graphics.DrawString(molecularCalculator.Name + " of " + molecularCalculator.ChemicalObjectName + ": " + 
				molecularCalculator.LabelX + " = " +  value.ToString("F3"), font, textBrush, 0, 0);

			font.Dispose();


		}

		private void RenderAsVector( Graphics graphics, MolecularCalculator<double> molecularCalculator )
		{
			Vector<double> yVector = new Vector<double>(1);

			molecularCalculator.Calculate();
			molecularCalculator.GetResult(yVector);

			Pen line = Pens.Blue;

			Brush textBrush = Brushes.Blue;

			Font font = new Font("Arial", 10);

			graphics.DrawString(molecularCalculator.Name + " of " + molecularCalculator.ChemicalObjectName + ":",
				font, textBrush, 0, 0);

			for (int index = 0; index < yVector.Dimension; index++ )
			{

				int x0 = 0;	int y0 = 0;
				int x1 = 0; int y1 = 0;

				// Components are spaced a quarter unit apart along x, so index 4 sits at x = 1.0.
				// Each is drawn as a vertical line from zero to its value.
				double x = index * 0.25;

				Viewer.DoProjection(x, 0.0, ref x0, ref y0);
				Viewer.DoProjection(x, yVector[index], ref x1, ref y1);

				graphics.DrawLine(line, x0, y0, x1, y1);

			}

			font.Dispose();

		}

		private void RenderAsFunction( Graphics graphics, MolecularCalculator<double> molecularCalculator )
		{

			Vector<double> xVector = new Vector<double>(1);
			Vector<double> yVector = new Vector<double>(1);

			molecularCalculator.Calculate();
			molecularCalculator.GetResult( xVector, yVector );

			Pen line = Pens.Blue;

			Brush textBrush = Brushes.Blue;

			Font font = new Font("Arial", 10);

			graphics.DrawString(molecularCalculator.Name + " of " + molecularCalculator.ChemicalObjectName + ":",
				font, textBrush, 0, 0);

			// Joins consecutive points with segments, so n points give n - 1 lines.
			for (int index = 0; index < yVector.Dimension - 1; index++)
			{

				int x0 = 0; int y0 = 0;
				int x1 = 0; int y1 = 0;

				Viewer.DoProjection(xVector[index], yVector[index], ref x0, ref y0);
				Viewer.DoProjection(xVector[index + 1], yVector[index + 1], ref x1, ref y1);

				graphics.DrawLine(line, x0, y0, x1, y1);

			}

			font.Dispose();

		}

	}

}
