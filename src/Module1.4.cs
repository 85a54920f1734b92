using xb = Agilent.CTD.Calibration.ErrorCorrectionManager;
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Reflection;
internal partial class Module1 {
unsafe internal static void a(@do* self, int index) {
try {
((xb) GetTarget((j*)self)).al(index);
}
catch (System.Exception ex) {
{
// Exceptions that are already ErrorCondition are swallowed here without being logged. Any other
// exception is logged as Unhandled and tagged with the member name, and is not rethrown to the
// native caller.
if (!(typeof(Agilent.CTD.Calibration.ErrorCondition)).IsAssignableFrom(ex.GetType())) {
((xb) GetTarget((j*)self)).ErrorReporter.Errors.AddError(new Agilent.CTD.Calibration.ErrorCondition(("Unexpected error: " + ex.Message), Agilent.CTD.Calibration.ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.RemoveCalStandardSelections"));
}
}
}
}
unsafe internal static @do.b* a(@do.b* self, @do.b* other) {
a((i*)self, (i*)other);
a((i*)((IntPtr)self + 4), (i*)((IntPtr)other + 4));
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
*(byte*)((IntPtr)self + 12) = *(byte*)((IntPtr)other + 12);
mw((az*)((IntPtr)self + 16), (az*)((IntPtr)other + 16));
nw((at*)((IntPtr)self + 36), (at*)((IntPtr)other + 36));
*(int*)((IntPtr)self + 56) = *(int*)((IntPtr)other + 56);
a((d7*)((IntPtr)self + 60), (d7*)((IntPtr)other + 60));
return self;
}
unsafe internal static d5* op(@do* self) {
try {
// A null managed object maps to a null pointer, so no COM reference is created.
if (((xb) GetTarget((j*)self)).ak() == null) {
return null;
}
// GetIUnknownForObject returns an interface pointer that has already been AddRef'd. The native
// caller takes ownership of that reference.
IntPtr unknown = Marshal.GetIUnknownForObject(((xb) GetTarget((j*)self)).ak());
return (d5*)unknown.ToPointer();
}
catch (System.Exception ex) {
{
if (!(typeof(Agilent.CTD.Calibration.ErrorCondition)).IsAssignableFrom(ex.GetType())) {
((xb) GetTarget((j*)self)).ErrorReporter.Errors.AddError(new Agilent.CTD.Calibration.ErrorCondition(("Unexpected error: " + ex.Message), Agilent.CTD.Calibration.ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.MMS4LibObject.get"));
}
}
}
// This is reached only after an exception was caught. The native side then sees null.
return null;
}
unsafe internal static void a(@do* self, d5* value) {
try {
((xb) GetTarget((j*)self)).q(null);
if (value != null) {
((xb) GetTarget((j*)self)).q(Marshal.GetObjectForIUnknown((IntPtr)value));
}
}
catch (System.Exception ex) {
{
if (!(typeof(Agilent.CTD.Calibration.ErrorCondition)).IsAssignableFrom(ex.GetType())) {
((xb) GetTarget((j*)self)).ErrorReporter.Errors.AddError(new Agilent.CTD.Calibration.ErrorCondition(("Unexpected error: " + ex.Message), Agilent.CTD.Calibration.ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.MMS4LibObject.set"));
}
}
}
}
unsafe internal static void c(@do* self, [MarshalAs(UnmanagedType.U1)] bool value) {
try {
((xb) GetTarget((j*)self)).r(value);
}
catch (System.Exception ex) {
{
if (!(typeof(Agilent.CTD.Calibration.ErrorCondition)).IsAssignableFrom(ex.GetType())) {
((xb) GetTarget((j*)self)).ErrorReporter.Errors.AddError(new Agilent.CTD.Calibration.ErrorCondition(("Unexpected error: " + ex.Message), Agilent.CTD.Calibration.ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.UsingUncertainties.set"));
}
}
}
}
[return: MarshalAs(UnmanagedType.U1)]
unsafe internal static bool b(@do* self) {
try {
return ((xb) GetTarget((j*)self)).aj();
}
catch (System.Exception ex) {
{
if (!(typeof(Agilent.CTD.Calibration.ErrorCondition)).IsAssignableFrom(ex.GetType())) {
((xb) GetTarget((j*)self)).ErrorReporter.Errors.AddError(new Agilent.CTD.Calibration.ErrorCondition(("Unexpected error: " + ex.Message), Agilent.CTD.Calibration.ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.UsingUncertainties.get"));
}
}
}
// This is the fallback after a caught exception. The caller cannot tell it from a real false.
return false;
}
unsafe internal static void b(@do* self, [MarshalAs(UnmanagedType.U1)] bool value) {
try {
((xb) GetTarget((j*)self)).s(value);
}
catch (System.Exception ex) {
{
if (!(typeof(Agilent.CTD.Calibration.ErrorCondition)).IsAssignableFrom(ex.GetType())) {
((xb) GetTarget((j*)self)).ErrorReporter.Errors.AddError(new Agilent.CTD.Calibration.ErrorCondition(("Unexpected error: " + ex.Message), Agilent.CTD.Calibration.ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.IncludeSingleEndedMeas.set"));
}
}
}
}
[return: MarshalAs(UnmanagedType.U1)]
unsafe internal static bool a(@do* self) {
try {
return ((xb) GetTarget((j*)self)).af();
}
catch (System.Exception ex) {
{
if (!(typeof(Agilent.CTD.Calibration.ErrorCondition)).IsAssignableFrom(ex.GetType())) {
((xb) GetTarget((j*)self)).ErrorReporter.Errors.AddError(new Agilent.CTD.Calibration.ErrorCondition(("Unexpected error: " + ex.Message), Agilent.CTD.Calibration.ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.GetIncludeSingleEndedMeas.get"));
}
}
}
return false;
}
unsafe internal static void a(@do* self, [MarshalAs(UnmanagedType.U1)] bool value) {
try {
((xb) GetTarget((j*)self)).t(value);
}
catch (System.Exception ex) {
{
if (!(typeof(Agilent.CTD.Calibration.ErrorCondition)).IsAssignableFrom(ex.GetType())) {
((xb) GetTarget((j*)self)).ErrorReporter.Errors.AddError(new Agilent.CTD.Calibration.ErrorCondition(("Unexpected error: " + ex.Message), Agilent.CTD.Calibration.ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.ReleaseMMS4LibCalibratorAfterCal.set"));
}
}
}
}
[return: MarshalAs(UnmanagedType.U1)]
unsafe internal static bool pe(@do* self) {
try {
return ((xb) GetTarget((j*)self)).al();
}
catch (System.Exception ex) {
{
if (!(typeof(Agilent.CTD.Calibration.ErrorCondition)).IsAssignableFrom(ex.GetType())) {
((xb) GetTarget((j*)self)).ErrorReporter.Errors.AddError(new Agilent.CTD.Calibration.ErrorCondition(("Unexpected error: " + ex.Message), Agilent.CTD.Calibration.ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.ReleaseMMS4LibCalibratorAfterCal.get"));
}
}
}
return false;
}
[return: MarshalAs(UnmanagedType.U1)]
unsafe internal static bool pf(@do* self) {
try {
return ((xb) GetTarget((j*)self)).ae();
}
catch (System.Exception ex) {
{
if (!(typeof(Agilent.CTD.Calibration.ErrorCondition)).IsAssignableFrom(ex.GetType())) {
((xb) GetTarget((j*)self)).ErrorReporter.Errors.AddError(new Agilent.CTD.Calibration.ErrorCondition(("Unexpected error: " + ex.Message), Agilent.CTD.Calibration.ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.UpdateConnectionListStandardsFromCalKits"));
}
}
}
return false;
}
[return: MarshalAs(UnmanagedType.U1)]
unsafe internal static bool a(@do* self, int first, int second, double* result) {
try {
// z0 is passed by ref, so it is initialised first. If q throws, *result is never written and the
// method returns false.
double z0 = 0;
bool found = ((xb) GetTarget((j*)self)).q(first, second, ref z0);
*result = z0;
return found;
}
catch (System.Exception ex) {
{
if (!(typeof(Agilent.CTD.Calibration.ErrorCondition)).IsAssignableFrom(ex.GetType())) {
((xb) GetTarget((j*)self)).ErrorReporter.Errors.AddError(new Agilent.CTD.Calibration.ErrorCondition(("Unexpected error: " + ex.Message), Agilent.CTD.Calibration.ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.GetPortZ0"));
}
}
}
return false;
}
unsafe internal static at* nw(at* self, at* other) {
// Guards self-assignment. Otherwise the elements would be destroyed before they were copied from
// themselves.
if ((IntPtr)self != (IntPtr)other) {
a((bw*)self);
i* otherLast = ((i*)*(int*)((IntPtr)other + 8));
i* otherFirst = ((i*)*(int*)((IntPtr)other + 4));
// Vector layout is 4 first, 8 last, 12 end of capacity. Element count is the byte span divided by
// 4, so 16 bytes means 4 elements.
int newSize = ((int)otherLast - (int)otherFirst) >> 2;
if (newSize == 0) {
b(self);
}
else {
i* last = ((i*)*(int*)((IntPtr)self + 8));
i* first = ((i*)*(int*)((IntPtr)self + 4));
int oldSize = ((int)last - (int)first) >> 2;
// There are three cases. If the new size is at most the old size, assign over the existing
// elements and destroy the surplus tail. If it fits the capacity, assign over the oldSize live
// elements and construct the rest into raw space. Otherwise destroy everything, free the block and
// reallocate.
if ((uint)newSize <= (uint)oldSize) {
i* newLast = a(otherFirst, otherLast, first);
i* end = ((i*)*(int*)((IntPtr)self + 8));
for (i* item = newLast; item != end; item = (i*)((IntPtr)item + 4)) {
ok(item);
}
*(int*)((IntPtr)self + 8) = ((*(int*)((IntPtr)other + 8) - *(int*)((IntPtr)other + 4)) >> 2) * 4 + *(int*)((IntPtr)self + 4);
}
else if ((uint)newSize <= (uint)((*(int*)((IntPtr)self + 12) - (int)first) >> 2)) {
i* otherBegin = ((i*)*(int*)((IntPtr)other + 4));
// middle is the source element that pairs with the first unconstructed slot. For example, oldSize
// 2 gives otherBegin+8.
i* middle = (i*)(oldSize * 4 + (int)otherBegin);
a(otherBegin, middle, first);
*(int*)((IntPtr)self + 8) = (int)(UninitializedCopy(self, middle, ((i*)*(int*)((IntPtr)other + 8)), ((i*)*(int*)((IntPtr)self + 8))));
}
else {
if (first != null) {
for (i* item = first; item != last; item = (i*)((IntPtr)item + 4)) {
ok(item);
}
// The old block is released only after every element in it has been destroyed.
c(((void*)*(int*)((IntPtr)self + 4)));
}
uint count = (uint)((*(int*)((IntPtr)other + 8) - *(int*)((IntPtr)other + 4)) >> 2);
// Elements are copied only when c reports that the new storage was obtained.
if (c(self, count)) {
*(int*)((IntPtr)self + 8) = (int)(UninitializedCopy(self, ((i*)*(int*)((IntPtr)other + 4)), ((i*)*(int*)((IntPtr)other + 8)), ((i*)*(int*)((IntPtr)self + 4))));
}
}
}
}
return self;
}
/// <summary>
/// Checked element access. index is unsigned, so a negative value converted to uint also fails the
/// check. Out-of-range indexes call h.
/// </summary>
unsafe internal static i* b(at* self, uint index) {
int first = *(int*)((IntPtr)self + 4);
if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) >> 2)) {
h();
}
// Address = first + index*4, so index 3 gives first+12.
return (i*)((int)(index * 4u) + first);
}
unsafe internal static void a(d7* self, @do.b* value) {
uint end = (uint)(*(int*)((IntPtr)self + 8));
// Detects whether value points into this vector's own storage. Growing could move or free that
// storage, so the element is remembered by index rather than by pointer.
bool inside = !((uint)value >= end) && !((uint)(*(int*)((IntPtr)self + 4)) > (uint)value);
if (inside) {
// The index is taken before any growth. For example, value at first+160 gives index 2.
int index = ((int)value - *(int*)((IntPtr)self + 4)) / 80;
// last equal to capacity end means the vector is full, so room for one more element is made first.
if ((int)end == *(int*)((IntPtr)self + 12)) {
b(self, 1u);
}
// The source is recomputed from the possibly new first pointer after growth.
@do.b* source = (@do.b*)(index * 80 + *(int*)((IntPtr)self + 4));
@do.b* slot = ((@do.b*)*(int*)((IntPtr)self + 8));
bool constructed = false;
try {
// A null slot gets no construction, but last is still advanced by one element.
if (slot == null) {
constructed = true;
}
else {
b(slot, source);
constructed = true;
}
}
finally {
// If the copy throws, b is called on the slot before the exception leaves. last is not advanced in
// that case.
if (!constructed) {
b((void*)slot, (void*)slot);
}
}
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 80;
}
else {
if ((int)end == *(int*)((IntPtr)self + 12)) {
b(self, 1u);
}
@do.b* slot = ((@do.b*)*(int*)((IntPtr)self + 8));
bool constructed = false;
try {
if (slot == null) {
constructed = true;
}
else {
b(slot, value);
constructed = true;
}
}
finally {
if (!constructed) {
b((void*)slot, (void*)slot);
}
}
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 80;
}
}
unsafe internal static d7* a(d7* self, d7* other) {
if ((IntPtr)self != (IntPtr)other) {
a((bw*)self);
@do.b* otherLast = ((@do.b*)*(int*)((IntPtr)other + 8));
@do.b* otherFirst = ((@do.b*)*(int*)((IntPtr)other + 4));
// Same algorithm as the 4-byte vector, but d7 holds 80-byte @do.b elements. A span of 240 bytes is
// 3 elements.
int newSize = ((int)otherLast - (int)otherFirst) / 80;
if (newSize == 0) {
b(self);
}
else {
@do.b* last = ((@do.b*)*(int*)((IntPtr)self + 8));
@do.b* first = ((@do.b*)*(int*)((IntPtr)self + 4));
int oldSize = ((int)last - (int)first) / 80;
if ((uint)newSize <= (uint)oldSize) {
@do.b* newLast = b(otherFirst, otherLast, first);
@do.b* end = ((@do.b*)*(int*)((IntPtr)self + 8));
for (@do.b* item = newLast; item != end; item = (@do.b*)((IntPtr)item + 80)) {
a(item);
}
*(int*)((IntPtr)self + 8) = (*(int*)((IntPtr)other + 8) - *(int*)((IntPtr)other + 4)) / 80 * 80 + *(int*)((IntPtr)self + 4);
}
else if ((uint)newSize <= (uint)((*(int*)((IntPtr)self + 12) - (int)first) / 80)) {
@do.b* otherBegin = ((@do.b*)*(int*)((IntPtr)other + 4));
@do.b* middle = (@do.b*)(oldSize * 80 + (int)otherBegin);
b(otherBegin, middle, first);
*(int*)((IntPtr)self + 8) = (int)(b(self, middle, ((@do.b*)*(int*)((IntPtr)other + 8)), ((@do.b*)*(int*)((IntPtr)self + 8))));
}
else {
if (first != null) {
for (@do.b* item = first; item != last; item = (@do.b*)((IntPtr)item + 80)) {
a(item);
}
c(((void*)*(int*)((IntPtr)self + 4)));
}
uint count = (uint)((*(int*)((IntPtr)other + 8) - *(int*)((IntPtr)other + 4)) / 80);
if (c(self, count)) {
*(int*)((IntPtr)self + 8) = (int)(b(self, ((@do.b*)*(int*)((IntPtr)other + 4)), ((@do.b*)*(int*)((IntPtr)other + 8)), ((@do.b*)*(int*)((IntPtr)self + 4))));
}
}
}
}
return self;
}
unsafe internal static an* a(av* self, uint index) {
int first = *(int*)((IntPtr)self + 4);
// Elements here are 16 bytes (shift by 4). Index 2 gives first+32.
if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) >> 4)) {
h();
}
return (an*)((int)(index * 16u) + first);
}
unsafe internal static an* na(av* self, uint index) {
int first = *(int*)((IntPtr)self + 4);
if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) >> 4)) {
h();
}
return (an*)((int)(index * 16u) + first);
}
unsafe internal static ax* c(d8* self, uint index) {
int first = *(int*)((IntPtr)self + 4);
// Elements here are 20 bytes. The count is the byte span divided by 20, and index 2 gives
// first+40.
if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
h();
}
return (ax*)((int)(index * 20u) + first);
}
unsafe internal static au* a(ax* self, uint index) {
int first = *(int*)((IntPtr)self + 4);
if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
h();
}
return (au*)((int)(index * 20u) + first);
}
unsafe internal static void a(ax* self, au* value) {
uint end = (uint)(*(int*)((IntPtr)self + 8));
bool inside = !((uint)value >= end) && !((uint)(*(int*)((IntPtr)self + 4)) > (uint)value);
if (inside) {
// Same self-aliasing push-back as above, with 20-byte elements. Growth goes through e.
int index = ((int)value - *(int*)((IntPtr)self + 4)) / 20;
if ((int)end == *(int*)((IntPtr)self + 12)) {
e(self, 1u);
}
au* source = (au*)(index * 20 + *(int*)((IntPtr)self + 4));
au* slot = ((au*)*(int*)((IntPtr)self + 8));
bool constructed = false;
try {
if (slot == null) {
constructed = true;
}
else {
a(slot, source);
constructed = true;
}
}
finally {
if (!constructed) {
b((void*)slot, (void*)slot);
}
}
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 20;
}
else {
if ((int)end == *(int*)((IntPtr)self + 12)) {
e(self, 1u);
}
au* slot = ((au*)*(int*)((IntPtr)self + 8));
bool constructed = false;
try {
if (slot == null) {
constructed = true;
}
else {
a(slot, value);
constructed = true;
}
}
finally {
if (!constructed) {
b((void*)slot, (void*)slot);
}
}
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 20;
}
}
unsafe internal static at* d(db* self, uint index) {
int first = *(int*)((IntPtr)self + 4);
if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
h();
}
return (at*)((int)(index * 20u) + first);
}
unsafe internal static av* pi(cx* self, uint index) {
int first = *(int*)((IntPtr)self + 4);
if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
h();
}
return (av*)((int)(index * 20u) + first);
}
unsafe internal static void a(cx* self, av* value) {
uint end = (uint)(*(int*)((IntPtr)self + 8));
bool inside = !((uint)value >= end) && !((uint)(*(int*)((IntPtr)self + 4)) > (uint)value);
if (inside) {
// Same self-aliasing push-back with 20-byte av elements. Growth goes through a(self, 1).
int index = ((int)value - *(int*)((IntPtr)self + 4)) / 20;
if ((int)end == *(int*)((IntPtr)self + 12)) {
a(self, 1u);
}
av* source = (av*)(index * 20 + *(int*)((IntPtr)self + 4));
av* slot = ((av*)*(int*)((IntPtr)self + 8));
bool constructed = false;
try {
if (slot == null) {
constructed = true;
}
else {
a(slot, source);
constructed = true;
}
}
finally {
if (!constructed) {
b((void*)slot, (void*)slot);
}
}
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 20;
}
else {
if ((int)end == *(int*)((IntPtr)self + 12)) {
a(self, 1u);
}
av* slot = ((av*)*(int*)((IntPtr)self + 8));
bool constructed = false;
try {
if (slot == null) {
constructed = true;
}
else {
a(slot, value);
constructed = true;
}
}
finally {
if (!constructed) {
b((void*)slot, (void*)slot);
}
}
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 20;
}
}
unsafe internal static cx* b(c2* self, uint index) {
int first = *(int*)((IntPtr)self + 4);
if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
h();
}
return (cx*)((int)(index * 20u) + first);
}
/// <summary>
/// Move assignment. The current contents are released first, then the word at 24 is taken from
/// other and zeroed there so that only one object owns it.
/// </summary>
unsafe internal static dq* a(dq* self, dq* other) {
if ((IntPtr)self != (IntPtr)other) {
b(self);
a((bw*)self, (bw*)other);
*(int*)((IntPtr)self + 24) = *(int*)((IntPtr)other + 24);
*(int*)((IntPtr)other + 24) = 0;
a((fx*)((IntPtr)self + 4), (fx*)((IntPtr)other + 4));
}
return self;
}
unsafe internal static dt* a(dt* self, dt* other) {
*(int*)self = *(int*)other;
a((i*)((IntPtr)self + 4), (i*)((IntPtr)other + 4));
return self;
}
/// <summary>
/// Move assignment. The three storage pointers are stolen and other's are zeroed, leaving other as
/// a valid empty vector that owns no block.
/// </summary>
unsafe internal static du* a(du* self, du* other) {
if ((IntPtr)self != (IntPtr)other) {
a(self);
a((bw*)self, (bw*)other);
*(int*)((IntPtr)self + 4) = *(int*)((IntPtr)other + 4);
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
*(int*)((IntPtr)self + 12) = *(int*)((IntPtr)other + 12);
*(int*)((IntPtr)other + 4) = 0;
*(int*)((IntPtr)other + 8) = 0;
*(int*)((IntPtr)other + 12) = 0;
}
return self;
}
/// <summary>
/// Builds an iterator whose offset 0 copies self's first word, whose offset 4 is zero and whose
/// offset 8 holds the first element pointer. The a overload builds the same iterator at last.
/// </summary>
unsafe internal static dv* b(du* self, dv* result) {
az* first = ((az*)*(int*)((IntPtr)self + 4));
*(int*)((IntPtr)result + 4) = 0;
*(int*)((IntPtr)result + 8) = (int)first;
*(int*)result = *(int*)self;
return result;
}
unsafe internal static dv* a(du* self, dv* result) {
az* last = ((az*)*(int*)((IntPtr)self + 8));
*(int*)((IntPtr)result + 4) = 0;
*(int*)((IntPtr)result + 8) = (int)last;
*(int*)result = *(int*)self;
return result;
}
[return: MarshalAs(UnmanagedType.U1)]
unsafe internal static bool b(dv* self, dv* other) {
// Inequality is defined as the negation of a, so the two stay consistent.
return !a(self, other);
}
unsafe internal static eb* d(dw* self, uint index) {
int first = *(int*)((IntPtr)self + 4);
if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
h();
}
return (eb*)((int)(index * 20u) + first);
}
unsafe internal static c8* d(eb* self, uint index) {
int first = *(int*)((IntPtr)self + 4);
if (index >= (uint)((*(int*)((IntPtr)self + 8) - first) / 20)) {
h();
}
return (c8*)((int)(index * 20u) + first);
}
unsafe internal static void a(c8* self, da* value) {
uint end = (uint)(*(int*)((IntPtr)self + 8));
bool inside = !((uint)value >= end) && !((uint)(*(int*)((IntPtr)self + 4)) > (uint)value);
if (inside) {
// Same pattern with 24-byte elements. An offset of 48 gives index 2.
int index = ((int)value - *(int*)((IntPtr)self + 4)) / 24;
if ((int)end == *(int*)((IntPtr)self + 12)) {
a(self, 1u);
}
da* source = (da*)(index * 24 + *(int*)((IntPtr)self + 4));
da* slot = ((da*)*(int*)((IntPtr)self + 8));
bool constructed = false;
try {
if (slot == null) {
constructed = true;
}
else {
a(slot, source);
constructed = true;
}
}
finally {
if (!constructed) {
b((void*)slot, (void*)slot);
}
}
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 24;
}
else {
if ((int)end == *(int*)((IntPtr)self + 12)) {
a(self, 1u);
}
da* slot = ((da*)*(int*)((IntPtr)self + 8));
bool constructed = false;
try {
if (slot == null) {
constructed = true;
}
else {
a(slot, value);
constructed = true;
}
}
finally {
if (!constructed) {
b((void*)slot, (void*)slot);
}
}
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 24;
}
}
unsafe internal static a5* a(bh* self, a5* result) {
b0.a* last = ((b0.a*)*(int*)((IntPtr)self + 8));
*(int*)((IntPtr)result + 4) = 0;
*(int*)((IntPtr)result + 8) = (int)last;
*(int*)result = *(int*)self;
return result;
}
unsafe internal static dz* b(dy* self, dz* result) {
d0* first = ((d0*)*(int*)((IntPtr)self + 4));
*(int*)((IntPtr)result + 4) = 0;
*(int*)((IntPtr)result + 8) = (int)first;
*(int*)result = *(int*)self;
return result;
}
unsafe internal static dz* a(dy* self, dz* result) {
d0* last = ((d0*)*(int*)((IntPtr)self + 8));
*(int*)((IntPtr)result + 4) = 0;
*(int*)((IntPtr)result + 8) = (int)last;
*(int*)result = *(int*)self;
return result;
}
[return: MarshalAs(UnmanagedType.U1)]
unsafe internal static bool b(dz* self, dz* other) {
return !a(self, other);
}
unsafe internal static d2* b(d1* self, d2* result) {
@do.a* first = ((@do.a*)*(int*)((IntPtr)self + 4));
*(int*)((IntPtr)result + 4) = 0;
*(int*)((IntPtr)result + 8) = (int)first;
*(int*)result = *(int*)self;
return result;
}
unsafe internal static d2* a(d1* self, d2* result) {
@do.a* last = ((@do.a*)*(int*)((IntPtr)self + 8));
*(int*)((IntPtr)result + 4) = 0;
*(int*)((IntPtr)result + 8) = (int)last;
*(int*)result = *(int*)self;
return result;
}
[return: MarshalAs(UnmanagedType.U1)]
unsafe internal static bool b(d2* self, d2* other) {
return !a(self, other);
}
/// <summary>
/// Swaps the members at 8 and 12 with other instead of copying. What self held moves to other and
/// is released with it.
/// </summary>
unsafe internal static d4* a(d4* self, d4* other) {
if ((IntPtr)self != (IntPtr)other) {
a((ed*)self);
a((bw*)self, (bw*)other);
uint count;
f3.a* first = ((f3.a*)*(int*)((IntPtr)self + 8));
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
*(int*)((IntPtr)other + 8) = (int)first;
count = (uint)(*(int*)((IntPtr)self + 12));
*(int*)((IntPtr)self + 12) = *(int*)((IntPtr)other + 12);
*(int*)((IntPtr)other + 12) = (int)count;
}
return self;
}
unsafe internal static void a(d6* self, @do.c* value) {
uint end = (uint)(*(int*)((IntPtr)self + 8));
bool inside = !((uint)value >= end) && !((uint)(*(int*)((IntPtr)self + 4)) > (uint)value);
if (inside) {
// Same pattern with 360-byte elements. An offset of 720 gives index 2.
int index = ((int)value - *(int*)((IntPtr)self + 4)) / 360;
if ((int)end == *(int*)((IntPtr)self + 12)) {
a(self, 1u);
}
@do.c* source = (@do.c*)(index * 360 + *(int*)((IntPtr)self + 4));
@do.c* slot = ((@do.c*)*(int*)((IntPtr)self + 8));
bool constructed = false;
try {
if (slot == null) {
constructed = true;
}
else {
a(slot, source);
constructed = true;
}
}
finally {
if (!constructed) {
b((void*)slot, (void*)slot);
}
}
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 360;
}
else {
if ((int)end == *(int*)((IntPtr)self + 12)) {
a(self, 1u);
}
@do.c* slot = ((@do.c*)*(int*)((IntPtr)self + 8));
bool constructed = false;
try {
if (slot == null) {
constructed = true;
}
else {
a(slot, value);
constructed = true;
}
}
finally {
if (!constructed) {
b((void*)slot, (void*)slot);
}
}
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 360;
}
}
unsafe internal static void b(ef* self) {
}
unsafe internal static void b(ei* self) {
}
unsafe internal static void a(el* self) {
}
unsafe internal static void a(en* self) {
}
unsafe internal static void a(eo* self) {
}
unsafe internal static void a(ep* self) {
}
unsafe internal static void c(es* self) {
}
unsafe internal static void c(ev* self) {
}
unsafe internal static void a(ey* self) {
}
unsafe internal static void a(e1* self) {
// The d4 embedded at offset 4 is passed on.
d4* inner = (d4*)((IntPtr)self + 4);
c((ed*)inner);
}
unsafe internal static void c(e2* self) {
}
/// <summary>
/// Copies the ck base part, then the int at offset 8.
/// </summary>
unsafe internal static es* a(es* self, es* other) {
a((ck*)self, (ck*)other);
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
return self;
}
unsafe internal static ev* a(ev* self, ev* other) {
a((ck*)self, (ck*)other);
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
return self;
}
unsafe internal static e2* a(e2* self, e2* other) {
a((ck*)self, (ck*)other);
*(int*)((IntPtr)self + 8) = *(int*)((IntPtr)other + 8);
return self;
}
unsafe internal static ef* b(d7* self, ef* result) {
@do.b* first = ((@do.b*)*(int*)((IntPtr)self + 4));
*(int*)((IntPtr)result + 4) = 0;
*(int*)((IntPtr)result + 8) = (int)first;
*(int*)result = *(int*)self;
return result;
}
unsafe internal static ef* a(d7* self, ef* result) {
@do.b* last = ((@do.b*)*(int*)((IntPtr)self + 8));
*(int*)((IntPtr)result + 4) = 0;
*(int*)((IntPtr)result + 8) = (int)last;
*(int*)result = *(int*)self;
return result;
}
/// <summary>
/// Tears down the d7 vector. Each 80-byte element is destroyed, then the block is freed. An empty
/// vector (first 0) skips both steps. All three pointers are zeroed either way, so a second call
/// does nothing.
/// </summary>
unsafe internal static void a(d7* self) {
if (*(int*)((IntPtr)self + 4) != 0) {
a((bw*)self);
@do.b* last = ((@do.b*)*(int*)((IntPtr)self + 8));
for (@do.b* item = ((@do.b*)*(int*)((IntPtr)self + 4)); item != last; item = (@do.b*)((IntPtr)item + 80)) {
a(item);
}
c(((void*)*(int*)((IntPtr)self + 4)));
}
*(int*)((IntPtr)self + 4) = 0;
*(int*)((IntPtr)self + 8) = 0;
*(int*)((IntPtr)self + 12) = 0;
}
/// <summary>
/// count is not used; the block is freed through c alone.
/// </summary>
unsafe internal static void a(ee* self, @do.b* block, uint count) {
c((void*)block);
}
unsafe internal static eh* b(d8* self, eh* result) {
ax* first = ((ax*)*(int*)((IntPtr)self + 4));
*(int*)((IntPtr)result + 4) = 0;
*(int*)((IntPtr)result + 8) = (int)first;
*(int*)result = *(int*)self;
return result;
}
unsafe internal static eh* a(d8* self, eh* result) {
ax* last = ((ax*)*(int*)((IntPtr)self + 8));
*(int*)((IntPtr)result + 4) = 0;
*(int*)((IntPtr)result + 8) = (int)last;
*(int*)result = *(int*)self;
return result;
}
unsafe internal static void a(d8* self) {
if (*(int*)((IntPtr)self + 4) != 0) {
a((bw*)self);
am tag = new am();
// Elements are destroyed as one range, using the helper at offset 16 and an am tag, before the
// block is freed.
a(((ax*)*(int*)((IntPtr)self + 4)), ((ax*)*(int*)((IntPtr)self + 8)), (eg*)((IntPtr)self + 16), tag);
c(((void*)*(int*)((IntPtr)self + 4)));
}
*(int*)((IntPtr)self + 4) = 0;
*(int*)((IntPtr)self + 8) = 0;
*(int*)((IntPtr)self + 12) = 0;
}
}
