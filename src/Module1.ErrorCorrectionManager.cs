/*
 * Lets native callers drive a managed ErrorCorrectionManager. Each entry point resolves the
 * manager behind its native reference with GetTarget. It converts native arguments such as string
 * vectors, calibration parameter structs, complex sample buffers and other object references into
 * managed values, then forwards the call and copies any results back into native storage.
 * Exceptions never leave these methods: ErrorCondition exceptions are absorbed without a new
 * entry, and any other exception is added to the manager's ErrorReporter as a RuntimeError before
 * the method returns false, 0 or nothing. The Destroy overloads free the handle slots held at
 * fixed offsets inside the native holder structs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Agilent.CTD.Utility;
using Agilent.CTD.Calibration;
using Agilent.CTD.Calibration.Solutions;
using Agilent.CTD.Calibration.ConnectionList;

internal partial class Module1
{
    /// <summary>
    /// The bool result is marshalled as a single byte for the native caller. The manager's answer
    /// for the buffer ID is passed straight through, and false is also what any exception produces.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ComputeCalibrationSequence(ErrorCorrectionManagerRef* self, int bufferID)
    {
        // The manager is looked up again on every call. Nothing is cached in this class, so the
        // native reference must stay valid for as long as it is used.
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ComputeCalibrationSequence(bufferID);

        }
        catch (Exception ex)
        {

            // IsAssignableFrom is true for ErrorCondition and any type derived from it, so those
            // exceptions add nothing here. Every other exception type is logged with its message
            // after the "Unexpected error: " prefix, and the method name is passed as the source
            // text.
            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.ComputeCalibrationSequence"));
            }

            // False from an exception looks the same as a false answer from the manager, so a
            // caller can only tell the two apart through the error reporter.
            return false;
        }
    }

    /// <summary>
    /// Same shape as ComputeCalibrationSequence. The buffer ID is forwarded unchanged to the
    /// error-term computation, and the result is marshalled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ComputeErrorTerms(ErrorCorrectionManagerRef* self, int bufferID)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ComputeErrorTerms(bufferID);
        }
        catch (Exception ex)
        {

            // Any other failure is logged under ComputeErrorTerms, so the reporter shows which
            // entry point failed.
            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.ComputeErrorTerms"));
            }

            return false;
        }
    }

    /// <summary>
    /// Turns four pairs of native complex buffers into managed arrays, runs TwochannelLSB.uncalData
    /// on them, and writes the three resulting data sets back out. Each of v0..v3 and w0..w3 must
    /// hold numPoints interleaved real/imaginary double pairs, and frequencies must hold at least
    /// four values.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetRawData(ErrorCorrectionManagerRef* self, int numPoints, NativeComplex* v0, NativeComplex* v1, NativeComplex* v2, NativeComplex* v3, NativeComplex* w0, NativeComplex* w1, NativeComplex* w2, NativeComplex* w3, double* frequencies, NativeComplex* uncalAData, NativeComplex* uncalBData, NativeComplex* uncalCData)
    {
        try
        {
            // Construct the input arrays of Complex
            Complex[][] rawW, rawV;
            // The three outputs start as null because they are passed by ref, which requires them
            // to be assigned first. The engine is expected to replace them with filled arrays.
            Array uncalA, uncalB, uncalC;

            uncalC = null;
            uncalB = null;
            uncalA = null;
            // Jagged arrays with one row per channel. Each row is allocated below with numPoints
            // entries.
            rawV = new Complex[4][];
            rawW = new Complex[4][];
            double[] channelFrequencies = new double[4];

            // The channel pointers are gathered into arrays so the loop can pick a source by
            // channel index. Each NativeComplex pointer is read as a flat double array.
            double*[] vSources = { (double*)v0, (double*)v1, (double*)v2, (double*)v3 };
            double*[] wSources = { (double*)w0, (double*)w1, (double*)w2, (double*)w3 };
            // Exactly four channels are always read from v, w and frequencies. The caller must supply all four
            // of each, even if fewer are in use.
            for (int channel = 0; channel < 4; channel++)
            {
                // A negative numPoints makes this allocation throw OverflowException, which the
                // catch turns into false. With zero points the rows are empty and no sample is
                // read, but all four frequencies are still read.
                rawV[channel] = new Complex[numPoints];
                rawW[channel] = new Complex[numPoints];
                // Only the first four entries of frequencies are read, one per channel. They are copied so that
                // the engine gets a managed array.
                channelFrequencies[channel] = frequencies[channel];
                double* vSource = vSources[channel];
                double* wSource = wSources[channel];
                for (int j = 0; j < numPoints; j++)
                {
                    // Point j sits at doubles 2j and 2j+1. For numPoints = 3 and j = 2, the real
                    // part comes from vSource[4] and the imaginary part from vSource[5].
                    rawV[channel][j].Real = vSource[2 * j];
                    rawV[channel][j].Imaginary = vSource[2 * j + 1];
                    rawW[channel][j].Real = wSource[2 * j];
                    rawW[channel][j].Imaginary = wSource[2 * j + 1];
                }
            }

            // When the engine answers false, the method returns false at once without adding any
            // error entry, and no output buffer is written.
            if (!new TwochannelLSB().uncalData(rawV, rawW, channelFrequencies, ref uncalA, ref uncalB, ref uncalC))
            {
                return false;
            }

            // Each output buffer must also hold 2 * numPoints doubles. The engine's arrays are assumed
            // to have at least numPoints rows; a shorter or missing array is caught below and answers
            // false.
            double* outA = (double*)uncalAData;
            double* outB = (double*)uncalBData;
            double* outC = (double*)uncalCData;
            // Part 0 is the real column and part 1 the imaginary column of each engine array, and
            // both are written back interleaved. For example, i = 1 and part = 1 writes the value
            // at (1, 1) into outA[3].
            for (int part = 0; part < 2; part++)
            {
                for (int i = 0; i < numPoints; i++)
                {
                    // GetValue(i, part) requires a two-dimensional array. The cast unboxes the
                    // element, so an element that is not a boxed double throws, and the catch
                    // turns that into false.
                    outA[2 * i + part] = (double)uncalA.GetValue(i, part);
                    outB[2 * i + part] = (double)uncalB.GetValue(i, part);
                    outC[2 * i + part] = (double)uncalC.GetValue(i, part);
                }
            }

            // True is reached only after all three output buffers have been filled for every
            // point.
            return true;
        }
        catch (Exception ex)
        {

            // Failures while converting input or writing output are logged here under GetRawData.
            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.GetRawData"));
            }

            return false;
        }
    }

    /// <summary>
    /// Returns the manager's connection count for the native caller.
    /// </summary>
    internal static unsafe int GetConnectionListSize(ErrorCorrectionManagerRef* self)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).GetConnectionListSize();

        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.GetConnectionListSize"));
            }

            // A failed lookup or call returns 0, the same value as an empty connection list.
            return 0;
        }
    }

    /// <summary>
    /// Forwards to the CallbackHolderBase overload, which does the actual release.
    /// </summary>
    internal static unsafe void Destroy(CallbackHolder* self)
    {
        Destroy((CallbackHolderBase*)self);
    }

    internal static unsafe void Destroy(ProgressCallbackHolder* self)
    {
        // The progress holder keeps its handle slot 4 bytes past its start. InitializeCallback
        // reads the handler from the same offset, so both places must change together if the
        // layout changes.
        FreeHandle((GcHandleSlot*)((byte*)self + 4));
    }

    /// <summary>
    /// The connection names and calibration parameters are converted before the manager is called.
    /// A failure during conversion is caught and logged like a failure inside the manager.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitializeCalibration(ErrorCorrectionManagerRef* self, int bufferID, StringVector* connectionNames, CalibrationParameters_t* calParams)
    {
        try
        {
            // Converts the native string vector into a managed array of connection names, which is
            // passed straight to the manager.
            var connectionList = ToManagedArray(connectionNames);
            var calInfo = CalInfoInAccessor(calParams);

            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).InitializeCalibration(bufferID, connectionList, calInfo);

        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.InitializeCalibration"));
            }

            return false;
        }
    }

    /// <summary>
    /// A null holder does nothing: the manager is not called and no error is logged.
    /// </summary>
    internal static unsafe void InitializeCallback(ErrorCorrectionManagerRef* self, CallbackHolderBase* cbackInfo)
    {
        if (cbackInfo != null)
        {
            try
            {
                // Reads the ProgressHandler stored 4 bytes into the holder. If that slot holds
                // another type, the cast throws and the catch logs it.
                ProgressHandler target = (ProgressHandler)GetTarget((GcHandleSlot*)((byte*)cbackInfo + 4));
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).InitializeCallback(target);
            }
            catch (Exception ex)
            {

                if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                    ;// we just let it ride at this point, and we are finished!
                else
                {
                    ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.InitializeCallback"));
                }


            }

        }
    }

    /// <summary>
    /// Returns nothing, so an unexpected failure reaches the caller only through the error
    /// reporter.
    /// </summary>
    internal static unsafe void ResetConnectionMeasurements(ErrorCorrectionManagerRef* self, int index)
    {
        try
        {
            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ResetConnectionMeasurements(index);
        }
        catch (Exception ex)//Unexpected exception
        { 
            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.ResetConnectionMeasurements"));
            }
        }
    }

    /// <summary>
    /// Forwards the connection index. False can mean the manager refused the request or that an
    /// exception occurred.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetMeasurementsComplete(ErrorCorrectionManagerRef* self, int index)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).SetMeasurementsComplete(index);

        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.SetMeasurementsComplete"));
            }

            return false;
        }
    }

    /// <summary>
    /// False from an exception reads the same as a connection that is not multistate.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsConnectionMultistate(ErrorCorrectionManagerRef* self, int index)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).IsConnectionMultistate(index);

        }
        catch (Exception ex)
        {
            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.IsConnectionMultistate"));
            }

            return false;
        }
    }

    /// <summary>
    /// The required trigger count comes from the manager for the given connection index, and 0 is
    /// returned on failure.
    /// </summary>
    internal static unsafe int GetMinNumberOfTriggersRequiredForConnection(ErrorCorrectionManagerRef* self, int index)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).GetMinNumberOfTriggersRequiredForConnection(index);
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.GetMinNumberOfTriggersRequiredForConnection"));
            }

            return 0;
        }
    }

    /// <summary>
    /// Returns the manager's count of triggers completed for the connection, or 0 when an exception
    /// is caught.
    /// </summary>
    internal static unsafe int GetNumberOfTriggersCompletedForConnection(ErrorCorrectionManagerRef* self, int index)
    {
        try
        {
           
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).GetNumberOfTriggersCompletedForConnection(index);
  
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.GetNumberOfTriggersCompletedForConnection"));
            }

            return 0;
        }
    }

    /// <summary>
    /// A new List is built from the native strings on every call, so the manager receives a list
    /// that this wrapper does not keep.
    /// </summary>
    internal static unsafe void SetOnePortCalStrategyPriority(ErrorCorrectionManagerRef* self, StringVector* value)
    {
        try
        {
            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).OnePortCalStrategyPriority = new List<string>(ToManagedArray(value));


        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.OnePortCalStrategyPriority.set"));
            }

        }
    }

    /// <summary>
    /// A property getter exposed as a function, returning false if reading the property throws.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetInitConnectionsWithPreMeasure(ErrorCorrectionManagerRef* self)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).InitConnectionsWithPreMeasure;
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.InitConnectionsWithPreMeasure.get"));
            }
            return false;
        }
    }

    /// <summary>
    /// A single-byte native bool is marshalled into the managed property setter.
    /// </summary>
    internal static unsafe void SetInitConnectionsWithPreMeasure(ErrorCorrectionManagerRef* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        try
        {

            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).InitConnectionsWithPreMeasure = value;
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.InitConnectionsWithPreMeasure.set"));
            }

        }
    }

    /// <summary>
    /// Frees nothing for this type; no handle is released here.
    /// </summary>
    internal static unsafe void Destroy(SystemAccessor* self)
    {
    }

    /// <summary>
    /// Connection references are released through the ObjectRef overload.
    /// </summary>
    internal static unsafe void Destroy(ConnectionRef* self)
    {
        Destroy((ObjectRef*)self);
    }

    /// <summary>
    /// The value reference must resolve to a Connection; any other target makes the cast throw, and
    /// the error is logged against this manager's reporter.
    /// </summary>
    internal static unsafe void SetVnaSystem(ErrorCorrectionManagerRef* self, ConnectionRef* value)
    {

        try
        {
            Connection vnaSystem = (Connection)GetTarget((GcHandleSlot*)value);
            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).VnaSystem = vnaSystem;

        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.VnaSystem.set"));
            }

        }
    }

    /// <summary>
    /// After this assignment, the catch paths throughout this class log to the new reporter,
    /// because each one reads ErrorReporter from the manager at the time of the failure.
    /// </summary>
    internal static unsafe void SetErrorReporter(ErrorCorrectionManagerRef* self, ReportErrorRef* value)
    {
        try
        {
            ReportError reporter = (ReportError)GetTarget((GcHandleSlot*)value);
            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter = reporter;



        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.ErrorReporter.set"));
            }

        }
    }

    /// <summary>
    /// Returns the manager's delta average factor, or 0 if reading it throws.
    /// </summary>
    internal static unsafe int GetDeltaAverageFactor(ErrorCorrectionManagerRef* self)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).DeltaAverageFactor;

        }
        catch (Exception ex)
        {
            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.DeltaAverageFactor.get"));
            }

            return 0;
        }
    }

    /// <summary>
    /// The integer is forwarded to the manager's setter without any range check in this method.
    /// </summary>
    internal static unsafe void SetDeltaAverageFactor(ErrorCorrectionManagerRef* self, int value)
    {
        try
        {

            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).DeltaAverageFactor = value;

        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.DeltaAverageFactor.set"));
            }

        }
    }

    /// <summary>
    /// Same conversion as the one-port list: a fresh List built from the native strings.
    /// </summary>
    internal static unsafe void SetTwoPortCalStrategyPriority(ErrorCorrectionManagerRef* self, StringVector* value)
    {
        try
        {
            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).TwoPortCalStrategyPriority = new List<string>(ToManagedArray(value));
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.TwoPortCalStrategyPriority.set"));
            }

        }
    }

    /// <summary>
    /// Applies the same copy-into-new-list step to the ECal priority order.
    /// </summary>
    internal static unsafe void SetTwoPortECalStrategyPriority(ErrorCorrectionManagerRef* self, StringVector* value)
    {
        try
        {

            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).TwoPortECalStrategyPriority = new List<string>(ToManagedArray(value));
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.TwoPortECalStrategyPriority.set"));
            }
 
        }
    }

    /// <summary>
    /// The manager receives a Set built from the contents of the native StringTree, not a List.
    /// </summary>
    internal static unsafe void SetTwoPortCalsDualReflectometerOnly(ErrorCorrectionManagerRef* self, StringTree* value)
    {
        try
        {
            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).TwoPortCalsDualReflectometerOnly = new Set<string>(ToManagedArray(value));
        }
        catch (Exception ex)
        {
            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.TwoPortCalsDualReflectometerOnly.set"));
            }

        }
    }

    /// <summary>
    /// Both the connection index and the single-byte state flag are forwarded. False covers both a
    /// refusal by the manager and an exception.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetConnectionPreMeasureState(ErrorCorrectionManagerRef* self, int index, [MarshalAs(UnmanagedType.U1)] bool state)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).SetConnectionPreMeasureState(index, state);
           
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.SetConnectionPreMeasureState"));
            }

            return false;
        }
    }

    /// <summary>
    /// Forwards the connection index whose orientation the manager should apply, returning its
    /// answer or false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetStandardOrientationFromConnection(ErrorCorrectionManagerRef* self, int index)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).SetStandardOrientationFromConnection(index);
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.SetStandardOrientationFromConnection"));
            }

            return false;
        }
    }

    /// <summary>
    /// The result is passed through from the manager; false is also returned when an exception is
    /// caught.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetMeasurementTriggersComplete(ErrorCorrectionManagerRef* self, int index)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).SetMeasurementTriggersComplete(index);
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.SetMeasurementTriggersComplete"));
            }

            return false;
        }
    }

    /// <summary>
    /// Unlike InitializeCallback, a null interface pointer is still forwarded to the manager, as a
    /// null target.
    /// </summary>
    internal static unsafe void InitializeTestsetInterface(ErrorCorrectionManagerRef* self, TestsetCallbackInterface* tsIntrf)
    {
        try
        {
            TestsetInterface target;
            if (tsIntrf != null)
            {
                // Wraps the native callback interface in a managed TestsetInterface. The false
                // argument is passed as it stands.
                target = new TestsetInterface(tsIntrf, false);
            }
            else
            {
                 target = null;
            }
            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).InitializeTestsetInterface(target);
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.InitializeTestsetInterface"));
            }
        }
    }

    /// <summary>
    /// All five integers go to the manager unchanged. Because nothing is returned, failures show up
    /// only in the error reporter.
    /// </summary>
    internal static unsafe void ComputeSwitchMatchCorrection(ErrorCorrectionManagerRef* self, int cal1, int cal2, int vnaPort, int switchPort, int testsetPort)
    {
        try
        {
            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ComputeSwitchMatchCorrection(cal1, cal2, vnaPort, switchPort, testsetPort);
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.ComputeSwitchMatchCorrection"));
            }
        }
    }

    /// <summary>
    /// Both native references must resolve to ErrorCorrectionManager instances. The port number and
    /// copy flag are passed on to the receiving manager.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AppendConnection(ErrorCorrectionManagerRef* self, ErrorCorrectionManagerRef* manager, int itsOwnNextPort, [MarshalAs(UnmanagedType.U1)] bool makeCopy)
    {
        try
        {
            // A bad second reference throws here, and the error is logged against this manager,
            // not the other one.
            ErrorCorrectionManager other = (ErrorCorrectionManager)GetTarget((GcHandleSlot*)manager);
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).AppendConnection(other, itsOwnNextPort, makeCopy);

        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.AppendConnection"));
            }

            return false;
        }
    }

    /// <summary>
    /// Same resolution as AppendConnection, but the whole list of the other manager is appended and
    /// no result is returned.
    /// </summary>
    internal static unsafe void AppendConnectionList(ErrorCorrectionManagerRef* self, ErrorCorrectionManagerRef* manager, [MarshalAs(UnmanagedType.U1)] bool makeCopy)
    {
        try
        {
            ErrorCorrectionManager other = (ErrorCorrectionManager)GetTarget((GcHandleSlot*)manager);
            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).AppendConnectionList(other, makeCopy);
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.AppendConnectionList"));
            }


        }
    }

    /// <summary>
    /// The three port numbers are forwarded in order. False covers both "not available" and a
    /// caught exception.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSwitchCorrectionAvailable(ErrorCorrectionManagerRef* self, int vna, int sw, int ts)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).IsSwitchCorrectionAvailable(vna, sw, ts);
        }
       
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.IsSwitchCorrectionAvailable"));
            }

            return false;
        }
    }

    /// <summary>
    /// Uses the integer descriptiveName overload of the manager's method. The list of methods comes
    /// back through a ref array that is copied into returnedList.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetValidatedListOfCalMethods(ErrorCorrectionManagerRef* self, CalibrationParameters_t* calParams, StringVector* connections, int descriptiveName, StringVector* returnedList)
    {
        // Starts as null because the manager fills it through a ref parameter.
        string[] calMethods = null;
        try
        {
            bool result = ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).GetValidatedListOfCalMethods(CalInfoInAccessor(calParams), ToManagedArray(connections), descriptiveName, ref calMethods);
            // The list is copied out whether the manager answered true or false. If an exception
            // is thrown first, returnedList is left as it was.
            ToNativeVector(calMethods, returnedList);
            return result;
        }
        catch (Exception ex)
        {
            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.GetValidatedListOfCalMethods"));
            }
            return false;
        }
    }

    /// <summary>
    /// This overload limits the search by a start connection and path length, and passes makeCopy
    /// on to the manager.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetValidatedListOfCalMethods(ErrorCorrectionManagerRef* self, CalibrationParameters_t* calParams, StringVector* connections, ConnectionRef* start, int pathLength, [MarshalAs(UnmanagedType.U1)] bool makeCopy, StringVector* returnedList)
    {
        string[] calMethods = null;
        try
        {
            // The start reference must resolve to a Connection before the manager is called; a
            // wrong type is logged as an unexpected error.
            Connection startConnection = (Connection)GetTarget((GcHandleSlot*)start);
            bool result = ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).GetValidatedListOfCalMethods(CalInfoInAccessor(calParams), ToManagedArray(connections), startConnection, pathLength, makeCopy, ref calMethods);
            ToNativeVector(calMethods, returnedList);
            return result;
        }
        catch (Exception ex)
        {
            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.GetValidatedListOfCalMethods"));
            }
            return false;
        }
    }

    /// <summary>
    /// The priority-list accessor keeps its handle slot 8 bytes past its start. This offset differs
    /// from the 4-byte offset used by the callback holders.
    /// </summary>
    internal static unsafe void Destroy(ErrorCorrectionManagerRef.PriorityListAccess* self)
    {
        FreeHandle((GcHandleSlot*)((byte*)self + 8));

    }

    /// <summary>
    /// The test-set callback interface is released through the CallbackHolderBase overload, like
    /// CallbackHolder.
    /// </summary>
    internal static unsafe void Destroy(TestsetCallbackInterface* self)
    {
        Destroy((CallbackHolderBase*)self);
    }

    /// <summary>
    /// The connection count is forwarded to the manager, which decides what is removed; its answer,
    /// or false on error, comes back.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RemoveCalStrategies(ErrorCorrectionManagerRef* self, int numberOfConnections)
    {
        try
        {
            return ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).RemoveCalStrategies(numberOfConnections);
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.RemoveCalStrategies"));
            }

            return false;
        }
    }

    /// <summary>
    /// Clears every strategy through the manager; nothing is returned.
    /// </summary>
    internal static unsafe void RemoveAllCalStrategies(ErrorCorrectionManagerRef* self)
    {
        try
        {
            ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).RemoveAllCalStrategies();
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.RemoveAllCalStrategies"));
            }
        }
    }

    /// <summary>
    /// Asks the manager for the two base connections used for adapter removal and stores them in
    /// the two native output slots.
    /// </summary>
    internal static unsafe void GetAdapterRemovalBaseConnections(ErrorCorrectionManagerRef* self, StringVector* baseConnectionNames, CalibrationParameters_t* calParams, int descriptiveName, ConnectionRef* firstOut, ConnectionRef* secondOut)
    {
        // Both start as null because the manager fills them through ref parameters.
        Connection first = null;
        Connection second = null;
        try
        {
           ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).GetAdapterRemovalBaseConnections(ToManagedArray(baseConnectionNames), CalInfoInAccessor(calParams), descriptiveName, ref first, ref second);

            // The output slots are written only after the manager returns without throwing. On an
            // exception neither slot is touched, and whatever they held before stays in place.
            SetTarget((GcHandleSlot*)firstOut, first);
            SetTarget((GcHandleSlot*)secondOut, second);
        }
        catch (Exception ex)
        {

            if (typeof(ErrorCondition).IsAssignableFrom(ex.GetType()))
                ;// we just let it ride at this point, and we are finished!
            else
            {
                ((ErrorCorrectionManager)GetTarget((GcHandleSlot*)self)).ErrorReporter.Errors.AddError(new ErrorCondition("Unexpected error: " + ex.Message, ErrorEnumeration.RuntimeError, "ErrorCorrectionManager.GetAdapterRemovalBaseConnections"));
            }
        }
    }
}
