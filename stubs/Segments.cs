// Stand-ins for the engine's frequency segment (FrequencySegment) and segment list
// (FrequencySegmentList), written for this bridge from its call sites. Both compare absolute
// frequency differences, and comparing with null gives false.
// FrequencySegment, a segment listing points frequencies:
// - FrequencySegment(start, stop, points[, type]): Linear spaces the points evenly from start to
//   stop, both included; Logarithmic spaces them geometrically; with one point the only frequency
//   is start. The type defaults to Linear.
// - FrequencySegment(frequencies): lists exactly those frequencies; start = the first, stop = the
//   last, points = the count, and it reports the type Linear.
// - GetSegmentType(); GetNumberOfPoints(); GetStartFrequency() the start edge; GetStopFrequency()
//   the stop edge; GetFrequencyRange(ref min, ref max) the lowest and highest frequency it lists;
//   GetFrequency(index) the frequency at index (ArgumentOutOfRangeException outside 0..points-1);
//   Clone() a new, equal segment.
// - IsEqual(other): exactly equal, i.e. the same type, the same points and the same frequency at
//   every index; IsEqual(other, tolerance): the same type and points, every frequency within
//   tolerance.
// FrequencySegmentList, an ordered list of segments (segments never change, so lists may share
// them):
// - FrequencySegmentList() empty; FrequencySegmentList(first) holding first; Clone() a new list
//   holding clones of the segments.
// - GetNumberOfSegments(); GetNumberOfPoints() the total points; IsEmpty() true when the list has
//   no segments.
// - Add(segment) adds at the end; RemoveAt(index) removes at index; Insert(index, segment) inserts
//   at index (0..count); a bad index throws ArgumentOutOfRangeException.
// - GetFrequencyRange(ref min, ref max): the lowest and highest frequency over all segments (0 and
//   0 when empty).
// - GetFrequency(index): the frequency at index counting through the segments in order.
// - IsEqual(other): the same number of segments, each exactly equal; IsEqual(other, tolerance):
//   each equal within tolerance; IsEqual(other, tolerance, ref exact) is IsEqual(other, tolerance)
//   and sets exact to IsEqual(other), i.e. whether the two lists are also exactly equal.
using System;
using System.Collections.Generic;

namespace Agilent.CTD.Calibration
{
	internal class FrequencySegment
	{
		private readonly double start;
		private readonly double stop;
		private readonly int points;
		private readonly FrequencySegmentRef.EMSegmentType type;
		private readonly double[] frequencies;

		public FrequencySegment(double start, double stop, int points)
			: this(start, stop, points, FrequencySegmentRef.EMSegmentType.Linear)
		{
		}

		public FrequencySegment(double start, double stop, int points, FrequencySegmentRef.EMSegmentType type)
		{
			this.start = start;
			this.stop = stop;
			this.points = points;
			this.type = type;
		}

		public FrequencySegment(double[] frequencies)
		{
			this.frequencies = (double[])frequencies.Clone();
			start = frequencies[0];
			stop = frequencies[frequencies.Length - 1];
			points = frequencies.Length;
			type = FrequencySegmentRef.EMSegmentType.Linear;
		}

		private FrequencySegment(FrequencySegment other)
		{
			start = other.start;
			stop = other.stop;
			points = other.points;
			type = other.type;
			frequencies = other.frequencies == null ? null : (double[])other.frequencies.Clone();
		}

		/// <summary>
		/// A new, equal segment.
		/// </summary>
		public FrequencySegment Clone()
		{
			return new FrequencySegment(this);
		}

		/// <summary>
		/// The segment type.
		/// </summary>
		public FrequencySegmentRef.EMSegmentType GetSegmentType()
		{
			return type;
		}

		/// <summary>
		/// The number of points.
		/// </summary>
		public int GetNumberOfPoints()
		{
			return points;
		}

		/// <summary>
		/// The start edge.
		/// </summary>
		public double GetStartFrequency()
		{
			return start;
		}

		/// <summary>
		/// The stop edge.
		/// </summary>
		public double GetStopFrequency()
		{
			return stop;
		}

		/// <summary>
		/// The lowest and highest frequency the segment lists.
		/// </summary>
		public void GetFrequencyRange(ref double min, ref double max)
		{
			double low = GetFrequency(0);
			double high = low;
			for (int index = 1; index < points; index++)
			{
				double frequency = GetFrequency(index);
				low = Math.Min(low, frequency);
				high = Math.Max(high, frequency);
			}
			min = low;
			max = high;
		}

		/// <summary>
		/// The frequency at index.
		/// </summary>
		public double GetFrequency(int index)
		{
			if (index < 0 || index >= points)
			{
				throw new ArgumentOutOfRangeException("index", index, "The segment has " + points + " points.");
			}
			if (frequencies != null)
			{
				return frequencies[index];
			}
			if (index == 0)
			{
				return start;
			}
			if (index == points - 1)
			{
				return stop;
			}
			double fraction = (double)index / (points - 1);
			if (type == FrequencySegmentRef.EMSegmentType.Logarithmic)
			{
				return start * Math.Pow(stop / start, fraction);
			}
			return start + (stop - start) * fraction;
		}

		/// <summary>
		/// Exact equality: same type, points and frequencies.
		/// </summary>
		public bool IsEqual(FrequencySegment other)
		{
			return IsEqual(other, 0.0);
		}

		/// <summary>
		/// Equality within tolerance: same type and points, every frequency within tolerance.
		/// </summary>
		public bool IsEqual(FrequencySegment other, double tolerance)
		{
			if (other == null || other.type != type || other.points != points)
			{
				return false;
			}
			for (int index = 0; index < points; index++)
			{
				if (!(Math.Abs(GetFrequency(index) - other.GetFrequency(index)) <= tolerance))
				{
					return false;
				}
			}
			return true;
		}
	}

	internal class FrequencySegmentList
	{
		private readonly List<FrequencySegment> segments = new List<FrequencySegment>();

		public FrequencySegmentList()
		{
		}

		public FrequencySegmentList(FrequencySegment first)
		{
			Add(first);
		}

		/// <summary>
		/// A new list holding clones of the segments.
		/// </summary>
		public FrequencySegmentList Clone()
		{
			FrequencySegmentList copy = new FrequencySegmentList();
			foreach (FrequencySegment segment in segments)
			{
				copy.segments.Add(segment.Clone());
			}
			return copy;
		}

		/// <summary>
		/// The number of segments.
		/// </summary>
		public int GetNumberOfSegments()
		{
			return segments.Count;
		}

		/// <summary>
		/// The total number of points.
		/// </summary>
		public int GetNumberOfPoints()
		{
			int total = 0;
			foreach (FrequencySegment segment in segments)
			{
				total += segment.GetNumberOfPoints();
			}
			return total;
		}

		/// <summary>
		/// Adds a segment at the end.
		/// </summary>
		public void Add(FrequencySegment segment)
		{
			segments.Add(segment);
		}

		/// <summary>
		/// Removes the segment at index.
		/// </summary>
		public void RemoveAt(int index)
		{
			if (index < 0 || index >= segments.Count)
			{
				throw new ArgumentOutOfRangeException("index", index, "The list has " + segments.Count + " segments.");
			}
			segments.RemoveAt(index);
		}

		/// <summary>
		/// Inserts a segment at index.
		/// </summary>
		public void Insert(int index, FrequencySegment segment)
		{
			if (index < 0 || index > segments.Count)
			{
				throw new ArgumentOutOfRangeException("index", index, "The list has " + segments.Count + " segments.");
			}
			segments.Insert(index, segment);
		}

		/// <summary>
		/// The lowest and highest frequency over all segments; 0 and 0 when empty.
		/// </summary>
		public void GetFrequencyRange(ref double min, ref double max)
		{
			if (segments.Count == 0)
			{
				min = 0;
				max = 0;
				return;
			}
			double low = 0;
			double high = 0;
			segments[0].GetFrequencyRange(ref low, ref high);
			for (int index = 1; index < segments.Count; index++)
			{
				double segmentLow = 0;
				double segmentHigh = 0;
				segments[index].GetFrequencyRange(ref segmentLow, ref segmentHigh);
				low = Math.Min(low, segmentLow);
				high = Math.Max(high, segmentHigh);
			}
			min = low;
			max = high;
		}

		/// <summary>
		/// Equality within tolerance; exact tells whether the lists are also exactly equal.
		/// </summary>
		public bool IsEqual(FrequencySegmentList other, double tolerance, ref bool exact)
		{
			bool result = IsEqual(other, tolerance);
			exact = IsEqual(other);
			return result;
		}

		/// <summary>
		/// Exact equality, segment by segment.
		/// </summary>
		public bool IsEqual(FrequencySegmentList other)
		{
			return IsEqual(other, 0.0);
		}

		/// <summary>
		/// Equality within tolerance, segment by segment.
		/// </summary>
		public bool IsEqual(FrequencySegmentList other, double tolerance)
		{
			if (other == null || other.segments.Count != segments.Count)
			{
				return false;
			}
			for (int index = 0; index < segments.Count; index++)
			{
				if (!segments[index].IsEqual(other.segments[index], tolerance))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The frequency at index, counting through the segments in order.
		/// </summary>
		public double GetFrequency(int index)
		{
			if (index >= 0)
			{
				int remaining = index;
				foreach (FrequencySegment segment in segments)
				{
					if (remaining < segment.GetNumberOfPoints())
					{
						return segment.GetFrequency(remaining);
					}
					remaining -= segment.GetNumberOfPoints();
				}
			}
			throw new ArgumentOutOfRangeException("index", index, "The list has " + GetNumberOfPoints() + " points.");
		}

		/// <summary>
		/// Whether the list has no segments.
		/// </summary>
		public bool IsEmpty()
		{
			return segments.Count == 0;
		}
	}
}
