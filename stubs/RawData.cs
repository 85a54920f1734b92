// Stand-in for the engine's raw-data solution (Solutions.TwochannelLSB), written for this bridge
// from its call site. Rules for uncalData(rawV, rawW, f, ref A, ref B, ref C):
// - Input: four channels each of V and W, all of one length n, and f with four finite frequencies
//   above 0 (one per channel). The frequencies are only checked; they do not enter the results.
// - Output, point by point with complex division: A = V0 / W0, B = V1 / W1,
//   C = (V2 + V3) / (W2 + W3). Each is a double[n, 2]: the point first, then 0 = real part,
//   1 = imaginary part.
// - Any other input (null arrays, not four channels, unequal lengths, a bad frequency, or a divisor
//   that is exactly 0 at some point) gives false and leaves A, B and C untouched.
using System;
using Agilent.CTD.Utility;

namespace Agilent.CTD.Calibration.Solutions
{
	internal class TwochannelLSB
	{
		private const int Channels = 4;

		public bool uncalData(Complex[][] rawV, Complex[][] rawW, double[] f, ref Array uncalA, ref Array uncalB, ref Array uncalC)
		{
			if (!ChannelsUsable(rawV, rawW) || !FrequenciesUsable(f))
			{
				return false;
			}
			int points = rawV[0].Length;
			double[,] a = new double[points, 2];
			double[,] b = new double[points, 2];
			double[,] c = new double[points, 2];
			for (int point = 0; point < points; point++)
			{
				Complex sumV = Add(rawV[2][point], rawV[3][point]);
				Complex sumW = Add(rawW[2][point], rawW[3][point]);
				if (!Divide(rawV[0][point], rawW[0][point], a, point) || !Divide(rawV[1][point], rawW[1][point], b, point) || !Divide(sumV, sumW, c, point))
				{
					return false;
				}
			}
			uncalA = a;
			uncalB = b;
			uncalC = c;
			return true;
		}

		private static bool ChannelsUsable(Complex[][] rawV, Complex[][] rawW)
		{
			if (rawV == null || rawW == null || rawV.Length != Channels || rawW.Length != Channels)
			{
				return false;
			}
			for (int channel = 0; channel < Channels; channel++)
			{
				if (rawV[channel] == null || rawW[channel] == null)
				{
					return false;
				}
				if (rawV[channel].Length != rawV[0].Length || rawW[channel].Length != rawV[0].Length)
				{
					return false;
				}
			}
			return true;
		}

		private static bool FrequenciesUsable(double[] f)
		{
			if (f == null || f.Length != Channels)
			{
				return false;
			}
			foreach (double frequency in f)
			{
				if (!(frequency > 0) || double.IsInfinity(frequency))
				{
					return false;
				}
			}
			return true;
		}

		private static Complex Add(Complex x, Complex y)
		{
			Complex sum;
			sum.Real = x.Real + y.Real;
			sum.Imaginary = x.Imaginary + y.Imaginary;
			return sum;
		}

		/// <summary>
		/// Writes numerator / denominator into row point of result; false for a zero denominator.
		/// </summary>
		private static bool Divide(Complex numerator, Complex denominator, double[,] result, int point)
		{
			double size = denominator.Real * denominator.Real + denominator.Imaginary * denominator.Imaginary;
			if (size == 0)
			{
				return false;
			}
			result[point, 0] = (numerator.Real * denominator.Real + numerator.Imaginary * denominator.Imaginary) / size;
			result[point, 1] = (numerator.Imaginary * denominator.Real - numerator.Real * denominator.Imaginary) / size;
			return true;
		}
	}
}
