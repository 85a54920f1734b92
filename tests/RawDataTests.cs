/*
 * Tests Module1.GetRawData, which takes eight channels of complex points, a frequency array and
 * three outputs. The expected output at each point is a complex quotient: V0/W0, V1/W1 and
 * (V2+V3)/(W2+W3). Each output has one extra slot set to 7.0, which shows that nothing is written
 * past the last point. A zero divisor must make the call return false and leave every output
 * untouched.
 */
using Xunit;

public unsafe class RawDataTests
{
	private const int Points = 3;

	/// <summary>
	/// Eight channels (V0..V3, W0..W3) of three interleaved complex points, no two values alike.
	/// </summary>
	private static double*[] Channels()
	{
		double*[] channels = new double*[8];
		for (int channel = 0; channel < 8; channel++)
		{
			channels[channel] = NativeCaller.Alloc<double>(16u * Points);
			for (int slot = 0; slot < 2 * Points; slot++)
			{
				// Real parts are positive and imaginary parts negative, with magnitude
				// channel+1+slot/10. For example, channel 0 slot 3 gives -1.3.
				channels[channel][slot] = (slot % 2 == 0 ? 1 : -1) * (channel + 1 + slot / 10.0);
			}
		}
		return channels;
	}

	/// <summary>
	/// Outputs with one slot more than the points need, all set to a sentinel.
	/// </summary>
	private static double*[] Outputs()
	{
		double*[] outputs = new double*[3];
		for (int output = 0; output < 3; output++)
		{
			// Each point takes two doubles, 16 bytes, and the extra 8 bytes hold the sentinel
			// slot.
			outputs[output] = NativeCaller.Alloc<double>(16u * Points + 8u);
			for (int slot = 0; slot <= 2 * Points; slot++)
			{
				outputs[output][slot] = 7.0;
			}
		}
		return outputs;
	}

	private static bool Call(double*[] v, double*[] outputs)
	{
		// The 32 bytes hold four frequencies: 1e9, 2e9, 3e9 and 4e9.
		double* f = NativeCaller.Alloc<double>(32u);
		for (int channel = 0; channel < 4; channel++)
		{
			f[channel] = 1e9 * (channel + 1);
		}
		return Module1.GetRawData(null, Points, (NativeComplex*)v[0], (NativeComplex*)v[1], (NativeComplex*)v[2], (NativeComplex*)v[3], (NativeComplex*)v[4], (NativeComplex*)v[5], (NativeComplex*)v[6], (NativeComplex*)v[7],
			f, (NativeComplex*)outputs[0], (NativeComplex*)outputs[1], (NativeComplex*)outputs[2]);
	}

	[Fact]
	public void ComputesABAndCPointByPoint()
	{
		double*[] v = Channels();
		double*[] outputs = Outputs();
		Assert.True(Call(v, outputs));
		for (int point = 0; point < Points; point++)
		{
			int re = 2 * point, im = 2 * point + 1;
			double[][] expected =
			{
				Divide(v[0][re], v[0][im], v[4][re], v[4][im]),
				Divide(v[1][re], v[1][im], v[5][re], v[5][im]),
				Divide(v[2][re] + v[3][re], v[2][im] + v[3][im], v[6][re] + v[7][re], v[6][im] + v[7][im]),
			};
			for (int output = 0; output < 3; output++)
			{
				Assert.Equal(expected[output][0], outputs[output][re], 12);
				Assert.Equal(expected[output][1], outputs[output][im], 12);
			}
		}
		for (int output = 0; output < 3; output++)
		{
			Assert.Equal(7.0, outputs[output][2 * Points]);
		}
	}

	[Fact]
	public void FalseFromTheSolverLeavesTheOutputsUntouched()
	{
		double*[] v = Channels();
		double*[] outputs = Outputs();
		// Zeroing the last W0 point gives one zero divisor, and that alone must make the call
		// fail.
		v[4][2 * Points - 2] = 0;
		v[4][2 * Points - 1] = 0;
		Assert.False(Call(v, outputs));
		for (int output = 0; output < 3; output++)
		{
			for (int slot = 0; slot <= 2 * Points; slot++)
			{
				Assert.Equal(7.0, outputs[output][slot]);
			}
		}
	}

	private static double[] Divide(double nr, double ni, double dr, double di)
	{
		// Multiplies by the conjugate and divides by |d|². For example, nr=1, ni=0, dr=0, di=1
		// gives size 1 and the result (0, -1).
		double size = dr * dr + di * di;
		return new[] { (nr * dr + ni * di) / size, (ni * dr - nr * di) / size };
	}
}
