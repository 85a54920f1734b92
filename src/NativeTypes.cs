// Native types of the bridge in their plainest form. Each is only ever reached through a pointer,
// with its fields read and written at the byte offsets that the methods of Module1 name, so none
// but CalibrationParameters_t declares fields of its own.

internal struct a0 { }
/// <summary>
/// Being empty, each of these structs still has a size of 1 in C#, so adding n to a pointer of any
/// of them moves it n bytes, which keeps pointer arithmetic in step with the byte offsets the
/// fields are read at; giving any of them a field would change that step.
/// </summary>
internal struct a1 { }
internal struct ComplexAllocator { }
internal struct ByteVectorAllocator { }
internal struct d0 { }
internal struct e4 { }
internal struct NamedDoublesAllocator { }
internal struct BoolWordVector { }
internal struct ByteVector { }
internal struct a4 { }
internal struct StringSetIterator { }
internal struct StringPair { }
internal struct ByteVectorList { }
internal struct aa { }
internal struct ae { }
internal struct ah { }
internal struct ai { }
internal struct IteratorTag { }
internal struct NativeComplex { }
internal struct CalKitManagerRef { }
internal struct ReportErrorRef { }
internal struct StringVector { }
internal struct DoubleVector { }
internal struct ComplexVector { }
internal struct aw { }
internal struct DoubleMatrix { }
internal struct ay { }
internal struct IntVector { }
/// <summary>
/// The nested Node is a type of its own, so a pointer to StringTreeBase.Node and one to
/// StringTreeBase cannot be passed for one another without an explicit cast.
/// </summary>
internal struct StringTreeBase { internal struct Node { } }
internal struct StringTreeIterator { }
internal struct DoubleVectorAllocator { }
internal struct IntAllocator { }
internal struct StringVectorIterator { }
internal struct StringSetEntryVector { }
internal struct StringSetEntry { }
internal struct StringSet { }
internal struct StringTree { }
internal struct StringAllocator { }
internal struct DoubleAllocator { }
internal struct IntIterator { }
internal struct StringSetEntryAllocator { }
internal struct ContainerBase { }
internal struct ComplexMatrixVector { }
internal struct ComplexMatrixAllocator { }
internal struct ComplexVectorAllocator { }
internal struct NameListServiceRef { }
internal struct NamedDoublesVector { }
internal struct NamedDoublesVectorIterator { }
internal struct StringTreeConstIterator { }
internal struct IteratorBase { }
internal struct cp { }
internal struct cq { }
internal struct cr { }
internal struct StringPairVector { }
internal struct CallbackHolderBase { }
internal struct ComplexMatrix { }
internal struct TestsetCallbackInterface { }
internal struct d1 { }
internal struct d2 { }
internal struct IntSet { }
internal struct IUnknown { }
internal struct d6 { }
internal struct RecordVector { }
internal struct DoubleMatrixVector { }
internal struct NamedDoubles { }
internal struct StringMatrix { }
internal struct StringMatrixIterator { }
internal struct ConnectionRef { }
internal struct SecondRefreshServiceRef { }
internal struct df { }
internal struct StringPairVectorIterator { }
internal struct dh { }
internal struct StringPairAllocator { }
internal struct BoolVector { }
internal struct KeyedString { }
internal struct IntMatrix { }
internal struct IntMatrixIterator { }
internal struct NamedDoublesMatrixVector { }
internal struct dy { }
internal struct dz { }
internal struct e0 { }
internal struct KeyedIntSet { }
internal struct e2 { }
internal struct NamedDoublesMatrix { }
internal struct IntTree { }
internal struct RecordAllocator { }
internal struct RecordVectorIterator { }
internal struct DoubleMatrixAllocator { }
internal struct DoubleMatrixVectorIterator { }
internal struct ei { }
internal struct el { }
internal struct en { }
internal struct eo { }
internal struct ep { }
internal struct er { }
internal struct es { }
internal struct eu { }
internal struct ev { }
internal struct ey { }
internal struct ObjectRef { }
internal struct fe { }
internal struct IntTreeBase { }
internal struct fp { }
internal struct fq { }
internal struct KeyedIntSetStorage { }
internal struct IntSetIterator { }
internal struct ObjectRefHolder { }
internal struct ErrorConditionRefVector { }
internal struct ErrorConditionRefAllocator { }
internal struct FrequencySegmentRefVector { }
internal struct FrequencySegmentRefVectorIterator { }
internal struct ga { }
internal struct KeyedIntSetAllocator { }
internal struct gg { }
internal struct NamedDoublesVectorAllocator { }
internal struct IntSetFindResult { }
internal struct gl { }
internal struct StringVectorMap { }
internal struct StringVectorMapIterator { }
internal struct gp { }
internal struct StringVectorMapTree { }
internal struct StringVectorMapValue { }
internal struct StringVectorMapValueAllocator { }
internal struct StringVectorMapNodeAllocator { }
internal struct ContainerHolder { }
internal struct RefreshServiceRef { }
internal struct h { }
internal struct NativeString { }
internal struct ie { }
internal struct iq { }
internal struct GcHandleSlot { }
internal struct z { }

internal struct AuxHelper { }
internal struct AuxIterator { }
internal struct ByteAllocator { }
internal struct ByteIterator { }
internal struct ByteVectorListIterator { }
internal struct CallbackHolder { }
internal struct CheckedConstIterator { }
internal struct CheckedIterator { }
internal struct CheckedListIterator { }
internal struct DoubleConstIterator { }
internal struct DoubleIterator { }
internal struct DoubleMatrixConstIterator { }
internal struct DoubleMatrixIterator { }
internal struct ComplexVectorConstIterator { }
internal struct ComplexVectorIterator { }
internal struct ProgressCallbackHolder { }
internal struct StringLess { }
internal struct StringSetConstIterator { }
internal struct StringSetEntryIterator { }
internal struct StringSetNodeAllocator { }
internal struct StringStorage { }
internal struct StringTreeNodeAllocator { }
internal struct SystemAccessor { }

internal struct FrequencySegmentListRef { }
/// <summary>
/// Code outside this struct names its nested structs as ErrorCorrectionManagerRef.Record and the
/// like; like the rest, they declare no fields, so their contents are set only by the offsets used
/// with them.
/// </summary>
internal struct ErrorCorrectionManagerRef
{
	internal struct a { }
	internal struct Record { }
	internal struct c { }
	internal struct PriorityListAccess { }
}
/// <summary>
/// As with StringTreeBase, each of these three nested Node types is distinct from the others, so a
/// node pointer of one kind cannot stand for another's without a cast.
/// </summary>
internal struct StringVectorMapNodeBase { internal struct Node { } }
internal struct IntTreeNodeBase { internal struct Node { } }
internal struct StringSetBase { internal struct Node { } }
internal struct ik { internal enum State { Uninitialized, Initializing, Initialized } }
/// <summary>
/// The members take the values 0 and 1 in the order written, so reordering them or adding one in
/// front changes which segment type a stored number names.
/// </summary>
internal struct FrequencySegmentRef { internal enum EMSegmentType { Linear, Logarithmic } }
/// <summary>
/// NoError, Warning and RuntimeError are 0, 1 and 2 in the order written. A native value of 2, for
/// example, casts to RuntimeError, and a value outside 0 to 2 casts to an unnamed member without
/// any error.
/// </summary>
internal struct ErrorConditionRef { internal enum EMErrorEnumeration { NoError, Warning, RuntimeError } }

/// <summary>
/// The calibration parameters that the native caller hands in, laid out as it fills them.
/// </summary>
internal struct CalibrationParameters_t
{
	/// <summary>
	/// With the default sequential layout of a C# struct, NumberOfPorts sits at byte offset 0 and
	/// NumberOfPoints at offset 4, making the struct 8 bytes. Swapping these fields or inserting
	/// one would read the caller's values from the wrong place.
	/// </summary>
	internal int NumberOfPorts;
	/// <summary>
	/// Both counts are signed ints and nothing here checks them, so a zero or negative value from
	/// the caller arrives as it is.
	/// </summary>
	internal int NumberOfPoints;
}
