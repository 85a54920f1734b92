using Xunit;

public unsafe class SmokeTests
{
	[Fact]
	public void StringsRoundTrip()
	{
		Assert.Equal(new[] { "a", "b" }, Module1.ToManagedArray(NativeCaller.Strings("a", "b")));
	}
}
