/*
 * Tests the connection wrapper. A connection built with three named connectors reports which pairs
 * mate and is shared on assignment, and a connector index out of range makes the call fail without
 * writing anything.
 */
using Xunit;

public unsafe class ConnectionTests
{
	private static ConnectionRef* NewConnection()
	{
		ConnectionRef* connection = Module1.Construct(NativeCaller.Alloc<ConnectionRef>(4u));
		Module1.SetConnectors(connection, NativeCaller.Strings("3.5 mm male", "3.5 mm female", "Type-N female"));
		return connection;
	}

	[Fact]
	public void TellsWhichConnectorsMate()
	{
		ConnectionRef* connection = NewConnection();
		Assert.Equal(3, Module1.GetConnection(connection).ConnectorCount);
		bool mates = false;
		Assert.True(Module1.ConnectorsMate(connection, 0, 1, &mates));
		Assert.True(mates);
		Assert.True(Module1.ConnectorsMate(connection, 0, 2, &mates));
		Assert.False(mates);
		// The Connection's copy constructor is internal and it is not cloneable: the connection is shared.
		ConnectionRef* assigned = NativeCaller.Slot<ConnectionRef>(null);
		Module1.Assign(assigned, connection);
		Assert.Same(Module1.GetConnection(connection), Module1.GetConnection(assigned));
	}

	[Fact]
	public void AMissingConnectorGivesFalseAndLeavesTheResult()
	{
		ConnectionRef* connection = NewConnection();
		// 0x55 is neither 0 nor 1, so any bool written through the pointer would change it and
		// fail the next check.
		byte result = 0x55;
		Assert.False(Module1.ConnectorsMate(connection, 0, 3, (bool*)&result));
		Assert.Equal(0x55, result);
		Assert.False(Module1.ConnectorsMate(connection, -1, 1, (bool*)&result));
		Assert.Equal(0x55, result);
	}
}
