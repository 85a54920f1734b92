using Xunit;

public unsafe class ConnectionTests
{
	private static dd* NewConnection()
	{
		dd* connection = Module1.b(NativeCaller.Alloc<dd>(4u));
		Module1.a(connection, NativeCaller.Strings("3.5 mm male", "3.5 mm female", "Type-N female"));
		return connection;
	}

	[Fact]
	public void TellsWhichConnectorsMate()
	{
		dd* connection = NewConnection();
		Assert.Equal(3, Module1.a(connection).ConnectorCount);
		bool mates = false;
		Assert.True(Module1.a(connection, 0, 1, &mates));
		Assert.True(mates);
		Assert.True(Module1.a(connection, 0, 2, &mates));
		Assert.False(mates);
		// The Connection's copy constructor is internal and it is not cloneable: the handle is shared.
		dd* assigned = NativeCaller.Slot<dd>(null);
		Module1.a(assigned, connection);
		Assert.Same(Module1.a(connection), Module1.a(assigned));
	}

	[Fact]
	public void AMissingConnectorGivesFalseAndLeavesTheResult()
	{
		dd* connection = NewConnection();
		byte result = 0x55;
		Assert.False(Module1.a(connection, 0, 3, (bool*)&result));
		Assert.Equal(0x55, result);
		Assert.False(Module1.a(connection, -1, 1, (bool*)&result));
		Assert.Equal(0x55, result);
	}
}
