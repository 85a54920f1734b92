// Native types of the bridge in their plainest form. Each is only ever reached through a pointer,
// with its fields read and written at the byte offsets that the methods of Module1 name, so none
// declares fields of its own.

internal struct a0 { }
internal struct a1 { }
internal struct cc { }
internal struct ce { }
internal struct d0 { }
internal struct e4 { }
internal struct fj { }
internal struct fx { }
internal struct a2 { }
internal struct a4 { }
internal struct a5 { }
internal struct a6 { }
internal struct a8 { }
internal struct aa { }
internal struct ae { }
internal struct ah { }
internal struct ai { }
internal struct am { }
internal struct an { }
internal struct ap { }
internal struct aq { }
internal struct at { }
internal struct au { }
internal struct av { }
internal struct aw { }
internal struct ax { }
internal struct ay { }
internal struct az { }
internal struct b3 { internal struct Node { } }
internal struct b4 { }
internal struct b6 { }
internal struct b7 { }
internal struct bc { }
internal struct bd { }
internal struct be { }
internal struct bh { }
internal struct bj { }
internal struct bk { }
internal struct bm { }
internal struct br { }
internal struct bu { }
internal struct bw { }
internal struct c2 { }
internal struct c3 { }
internal struct c6 { }
internal struct c7 { }
internal struct c8 { }
internal struct c9 { }
internal struct ch { }
internal struct ck { }
internal struct cp { }
internal struct cq { }
internal struct cr { }
internal struct ct { }
internal struct cv { }
internal struct cx { }
internal struct cz { }
internal struct d1 { }
internal struct d2 { }
internal struct d4 { }
internal struct d5 { }
internal struct d6 { }
internal struct d7 { }
internal struct d8 { }
internal struct da { }
internal struct db { }
internal struct dc { }
internal struct dd { }
internal struct de { }
internal struct df { }
internal struct dg { }
internal struct dh { }
internal struct di { }
internal struct dq { }
internal struct dt { }
internal struct du { }
internal struct dv { }
internal struct dw { }
internal struct dy { }
internal struct dz { }
internal struct e0 { }
internal struct e1 { }
internal struct e2 { }
internal struct eb { }
internal struct ed { }
internal struct ee { }
internal struct ef { }
internal struct eg { }
internal struct eh { }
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
internal struct f { }
internal struct fe { }
internal struct fn { }
internal struct fp { }
internal struct fq { }
internal struct fr { }
internal struct fv { }
internal struct g { }
internal struct g0 { }
internal struct g2 { }
internal struct g3 { }
internal struct g4 { }
internal struct ga { }
internal struct gb { }
internal struct gg { }
internal struct gh { }
internal struct gj { }
internal struct gl { }
internal struct gm { }
internal struct go { }
internal struct gp { }
internal struct gs { }
internal struct gt { }
internal struct gu { }
internal struct gx { }
internal struct gy { }
internal struct gz { }
internal struct h { }
internal struct i { }
internal struct ie { }
internal struct iq { }
internal struct j { }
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
internal struct EntryConstIterator { }
internal struct EntryIterator { }
internal struct ProgressCallbackHolder { }
internal struct StringLess { }
internal struct StringSetConstIterator { }
internal struct StringSetEntryIterator { }
internal struct StringSetNodeAllocator { }
internal struct StringStorage { }
internal struct StringTreeNodeAllocator { }
internal struct SystemAccessor { }

internal struct @as { }
internal struct @do
{
	internal struct a { }
	internal struct b { }
	internal struct c { }
	internal struct PriorityListAccess { }
}
internal struct gv { internal struct a { } }
internal struct b0 { internal struct a { } }
internal struct f3 { internal struct a { } }
internal struct StringSetBase { internal struct Node { } }
internal struct ik { internal enum State { Uninitialized, Initializing, Initialized } }
internal struct ar { internal enum EMSegmentType { Linear, Logarithmic } }
internal struct ao { internal enum EMErrorEnumeration { NoError, Warning, RuntimeError } }

/// <summary>
/// The calibration parameters that the native caller hands in, laid out as it fills them.
/// </summary>
internal struct CalibrationParameters_t
{
	internal int NumberOfPorts;
	internal int NumberOfPoints;
}
