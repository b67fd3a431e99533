/*
 * Holds an IFC model's typed values and units, reading and writing them as STEP text. An IfcValue
 * is made by name through reflection over this assembly's concrete IfcValue classes, then fills
 * itself from the text inside TYPE(...). Measures, integers, booleans and texts each parse and
 * format their own kind. Every named unit gives an SIFactor, the number of SI units in one unit,
 * and a conversion-based unit takes it from its measure times the factor of the unit it refers to.
 * A unit assignment replaces the unit of a type through SetUnit, and both SetUnits and parsing
 * copy the length unit's factor into the database's ScaleSI, which the structure conversion
 * multiplies model lengths by.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IfcValue: a typed value written as TYPE(value), e.g. IFCRATIOMEASURE(0.5).</summary>
	[Serializable]
	public abstract class IfcValue
	{
		public abstract object Value { get; }
		/// <summary>The value as STEP text (without the type).</summary>
		public abstract string ValueString { get; }
		/// <summary>
		/// The class name in upper case is the STEP type keyword written before the parentheses, so
		/// renaming a value class changes what it writes and what Create can find.
		/// </summary>
		public string ToStepValue() { return GetType().Name.ToUpper() + "(" + ValueString + ")"; }
		/// <summary>
		/// Formats with the invariant culture, so a measure shows a point as decimal separator
		/// whatever the thread's culture; a null Value gives an empty string.
		/// </summary>
		public override string ToString() { return Value == null ? "" : Convert.ToString(Value, CultureInfo.InvariantCulture); }

		/// <summary>
		/// Maps each upper-cased class name to its class. It is built on the first Create call from
		/// every concrete IfcValue class in this assembly and reused after that.
		/// </summary>
		private static Dictionary<string, Type> mTypes = null;
		/// <summary>A value of the IfcValue class named type (any case) from its STEP text; null for an unknown type.</summary>
		internal static IfcValue Create(string type, string value)
		{
			if (string.IsNullOrEmpty(type))
				return null;
			// Keys are upper-cased names, so two concrete value classes whose names differ only in
			// case would make ToDictionary throw.
			if (mTypes == null)
				mTypes = typeof(IfcValue).Assembly.GetTypes().Where(x => !x.IsAbstract && typeof(IfcValue).IsAssignableFrom(x)).ToDictionary(x => x.Name.ToUpper());
			Type t;
			// Trimming and upper-casing make ' IfcLabel ', 'IFCLABEL' and 'ifclabel' find the same
			// class; an unknown name gives null and no exception.
			if (!mTypes.TryGetValue(type.Trim().ToUpper(), out t))
				return null;
			// The true argument lets Activator call the internal parameterless constructor that
			// each concrete value class here declares; a class without one would make this throw.
			IfcValue result = (IfcValue)Activator.CreateInstance(t, true);
			// A null text is parsed as an empty one, so parseValue always gets a string.
			result.parseValue(value ?? "");
			return result;
		}
		/// <summary>A value from STEP text TYPE(value); null when unset.</summary>
		internal static IfcValue Parse(string field)
		{
			// field must not be null, since Trim is called on it directly.
			string f = field.Trim();
			int open = f.IndexOf('(');
			// Text with no '(' (such as $) gives open -1, and text starting with '(' gives 0; both
			// return null, as does text not closed by ')'.
			if (open <= 0 || !f.EndsWith(")"))
				return null;
			// Example: for IFCLABEL('Wall'), 16 characters long, open is 8, so the type is
			// IFCLABEL and the inner text starts at 9 with length 16 - 8 - 2 = 6, which is 'Wall'
			// with its quotes and without the closing parenthesis.
			return Create(f.Substring(0, open), f.Substring(open + 1, f.Length - open - 2));
		}
		/// <summary>
		/// Each value class fills its own field from the text between the parentheses; Create calls
		/// it once, right after construction.
		/// </summary>
		protected abstract void parseValue(string value);
	}

	/// <summary>A numeric measure.</summary>
	[Serializable]
	public abstract class IfcMeasureValue : IfcValue
	{
		internal double mMeasure = 0;
		public double Measure { get { return mMeasure; } set { mMeasure = value; } }
		protected IfcMeasureValue() { }
		protected IfcMeasureValue(double measure) { mMeasure = measure; }
		public override object Value { get { return mMeasure; } }
		public override string ValueString { get { return ParserSTEP.DoubleToString(mMeasure); } }
		/// <summary>
		/// Reading and writing both go through the parser helpers, so the number format of a
		/// measure is decided there and matches on both sides.
		/// </summary>
		protected override void parseValue(string value) { mMeasure = StepText.ParseNumber(value); }
	}
	/// <summary>
	/// Each measure class fixes only its STEP keyword and shares IfcMeasureValue's storage and
	/// format; its internal parameterless constructor is the one Create instantiates.
	/// </summary>
	[Serializable] public class IfcReal : IfcMeasureValue { internal IfcReal() { } public IfcReal(double value) : base(value) { } }
	[Serializable] public class IfcLengthMeasure : IfcMeasureValue { internal IfcLengthMeasure() { } public IfcLengthMeasure(double value) : base(value) { } }
	[Serializable] public class IfcPositiveLengthMeasure : IfcMeasureValue { internal IfcPositiveLengthMeasure() { } public IfcPositiveLengthMeasure(double value) : base(value) { } }
	[Serializable] public class IfcNonNegativeLengthMeasure : IfcMeasureValue { internal IfcNonNegativeLengthMeasure() { } public IfcNonNegativeLengthMeasure(double value) : base(value) { } }
	[Serializable] public class IfcPlaneAngleMeasure : IfcMeasureValue { internal IfcPlaneAngleMeasure() { } public IfcPlaneAngleMeasure(double value) : base(value) { } }
	[Serializable] public class IfcAreaMeasure : IfcMeasureValue { internal IfcAreaMeasure() { } public IfcAreaMeasure(double value) : base(value) { } }
	[Serializable] public class IfcRatioMeasure : IfcMeasureValue { internal IfcRatioMeasure() { } public IfcRatioMeasure(double value) : base(value) { } }
	[Serializable] public class IfcPositiveRatioMeasure : IfcMeasureValue { internal IfcPositiveRatioMeasure() { } public IfcPositiveRatioMeasure(double value) : base(value) { } }
	[Serializable] public class IfcMomentOfInertiaMeasure : IfcMeasureValue { internal IfcMomentOfInertiaMeasure() { } public IfcMomentOfInertiaMeasure(double value) : base(value) { } }
	[Serializable] public class IfcWarpingConstantMeasure : IfcMeasureValue { internal IfcWarpingConstantMeasure() { } public IfcWarpingConstantMeasure(double value) : base(value) { } }
	[Serializable] public class IfcMassPerLengthMeasure : IfcMeasureValue { internal IfcMassPerLengthMeasure() { } public IfcMassPerLengthMeasure(double value) : base(value) { } }
	[Serializable] public class IfcMassDensityMeasure : IfcMeasureValue { internal IfcMassDensityMeasure() { } public IfcMassDensityMeasure(double value) : base(value) { } }
	[Serializable] public class IfcModulusOfElasticityMeasure : IfcMeasureValue { internal IfcModulusOfElasticityMeasure() { } public IfcModulusOfElasticityMeasure(double value) : base(value) { } }
	[Serializable] public class IfcThermalExpansionCoefficientMeasure : IfcMeasureValue { internal IfcThermalExpansionCoefficientMeasure() { } public IfcThermalExpansionCoefficientMeasure(double value) : base(value) { } }
	[Serializable] public class IfcDynamicViscosityMeasure : IfcMeasureValue { internal IfcDynamicViscosityMeasure() { } public IfcDynamicViscosityMeasure(double value) : base(value) { } }
	[Serializable] public class IfcLinearStiffnessMeasure : IfcMeasureValue { internal IfcLinearStiffnessMeasure() { } public IfcLinearStiffnessMeasure(double value) : base(value) { } }
	[Serializable] public class IfcRotationalStiffnessMeasure : IfcMeasureValue { internal IfcRotationalStiffnessMeasure() { } public IfcRotationalStiffnessMeasure(double value) : base(value) { } }
	[Serializable] public class IfcForceMeasure : IfcMeasureValue { internal IfcForceMeasure() { } public IfcForceMeasure(double value) : base(value) { } }
	[Serializable] public class IfcTorqueMeasure : IfcMeasureValue { internal IfcTorqueMeasure() { } public IfcTorqueMeasure(double value) : base(value) { } }
	[Serializable] public class IfcThermodynamicTemperatureMeasure : IfcMeasureValue { internal IfcThermodynamicTemperatureMeasure() { } public IfcThermodynamicTemperatureMeasure(double value) : base(value) { } }

	[Serializable]
	public class IfcInteger : IfcValue
	{
		internal int mValue = 0;
		internal IfcInteger() { }
		public IfcInteger(int value) { mValue = value; }
		public override object Value { get { return mValue; } }
		public override string ValueString { get { return mValue.ToString(CultureInfo.InvariantCulture); } }
		/// <summary>
		/// With the invariant culture and NumberStyles.Integer, a sign and surrounding white space
		/// are accepted but decimals are not. A failed parse, such as of 3.0, leaves the value at
		/// 0, because TryParse writes 0 to its out argument.
		/// </summary>
		protected override void parseValue(string value) { int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out mValue); }
	}
	[Serializable]
	public class IfcBoolean : IfcValue
	{
		internal bool mValue = false;
		internal IfcBoolean() { }
		public IfcBoolean(bool value) { mValue = value; }
		public override object Value { get { return mValue; } }
		public override string ValueString { get { return ParserSTEP.BoolToString(mValue); } }
		/// <summary>
		/// The boolean's text form is defined by ParserSTEP, and BoolToString and ParseBool are
		/// meant to read each other's output.
		/// </summary>
		protected override void parseValue(string value) { mValue = ParserSTEP.ParseBool(value); }
	}
	/// <summary>A text value (IfcLabel, IfcText, IfcIdentifier).</summary>
	[Serializable]
	public abstract class IfcSimpleText : IfcValue
	{
		internal string mValue = "";
		protected IfcSimpleText() { }
		/// <summary>
		/// A null text becomes empty, so mValue starts non-null.
		/// </summary>
		protected IfcSimpleText(string value) { mValue = value ?? ""; }
		public override object Value { get { return mValue; } }
		/// <summary>
		/// The encoded text is wrapped in single quotes, the STEP string form. parseValue undoes
		/// this in reverse order: ParseString, then Decode.
		/// </summary>
		public override string ValueString { get { return "'" + ParserSTEP.Encode(mValue) + "'"; } }
		protected override void parseValue(string value) { mValue = ParserSTEP.Decode(ParserSTEP.ParseString(value)); }
	}
	/// <summary>
	/// The three text classes differ only in the STEP keyword their class names give.
	/// </summary>
	[Serializable] public class IfcLabel : IfcSimpleText { internal IfcLabel() { } public IfcLabel(string value) : base(value) { } }
	[Serializable] public class IfcText : IfcSimpleText { internal IfcText() { } public IfcText(string value) : base(value) { } }
	[Serializable] public class IfcIdentifier : IfcSimpleText { internal IfcIdentifier() { } public IfcIdentifier(string value) : base(value) { } }

	/// <summary>IfcUnit: SELECT (IfcDerivedUnit, IfcMonetaryUnit, IfcNamedUnit).</summary>
	public interface IfcUnit : IBaseClassIfc { }

	/// <summary>IfcDimensionalExponents: LengthExponent, MassExponent, TimeExponent, ElectricCurrentExponent, ThermodynamicTemperatureExponent, AmountOfSubstanceExponent, LuminousIntensityExponent.</summary>
	[Serializable]
	public partial class IfcDimensionalExponents : BaseClassIfc
	{
		/// <summary>
		/// Holds the seven exponents in the order the summary lists, length first. A new instance
		/// is all zeros.
		/// </summary>
		internal int[] mExponents = new int[7];
		internal IfcDimensionalExponents() : base() { }
		/// <summary>
		/// Clone gives the duplicate its own array, so changing its exponents leaves the source's
		/// untouched.
		/// </summary>
		internal IfcDimensionalExponents(DatabaseIfc db, IfcDimensionalExponents d, DuplicateOptions options) : base(db, d) { mExponents = (int[])d.mExponents.Clone(); }
		public IfcDimensionalExponents(DatabaseIfc db, int length, int mass, int time, int current, int temperature, int substance, int intensity) : base(db)
		{
			mExponents = new int[] { length, mass, time, current, temperature, substance, intensity };
		}
		/// <summary>
		/// Written as seven bare integers, for example 1,0,0,0,0,0,0 for a length.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return string.Join(",", mExponents.Select(x => x.ToString(CultureInfo.InvariantCulture))); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reads exactly seven integers, in order, into the array from the field initializer.
			for (int i = 0; i < 7; i++)
				mExponents[i] = ParserSTEP.StripInt(str, ref pos, len);
		}
	}

	/// <summary>IfcNamedUnit: Dimensions IfcDimensionalExponents (derived, written * for SI units); UnitType IfcUnitEnum.</summary>
	[Serializable]
	public abstract partial class IfcNamedUnit : BaseClassIfc, IfcUnit
	{
		/// <summary>
		/// Null when no exponents were given; IfcSIUnit never writes them and leaves them derived.
		/// </summary>
		internal IfcDimensionalExponents mDimensions = null;
		internal IfcUnitEnum mUnitType = IfcUnitEnum.USERDEFINED;
		public IfcDimensionalExponents Dimensions { get { return mDimensions; } set { mDimensions = value; } }
		public IfcUnitEnum UnitType { get { return mUnitType; } set { mUnitType = value; } }
		protected IfcNamedUnit() : base() { }
		protected IfcNamedUnit(DatabaseIfc db, IfcUnitEnum type) : base(db) { mUnitType = type; }
		protected IfcNamedUnit(DatabaseIfc db, IfcNamedUnit u, DuplicateOptions options) : base(db, u)
		{
			mUnitType = u.mUnitType;
			// Exponents are duplicated into db only when set, so a null dimension stays null in
			// the copy.
			if (u.mDimensions != null)
				mDimensions = db.Factory.Duplicate(u.mDimensions, options);
		}
		/// <summary>SI units per one of this unit.</summary>
		public abstract double SIFactor { get; }
		/// <summary>
		/// The dimensions link comes first and then the unit type; parse reads them in this same
		/// order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return ParserSTEP.ObjToLinkString(mDimensions) + "," + StepText.Enum(mUnitType); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mDimensions = StepText.ReadLink<IfcDimensionalExponents>(str, ref pos, len, dictionary);
			StepText.ReadEnum(str, ref pos, len, ref mUnitType);
		}
	}

	/// <summary>IfcSIUnit: UnitType; Prefix OPTIONAL IfcSIPrefix; Name IfcSIUnitName (Dimensions derived, written *).</summary>
	[Serializable]
	public partial class IfcSIUnit : IfcNamedUnit
	{
		internal IfcSIPrefix mPrefix = IfcSIPrefix.NONE;
		internal IfcSIUnitName mName = IfcSIUnitName.METRE;
		public IfcSIPrefix Prefix { get { return mPrefix; } set { mPrefix = value; } }
		public IfcSIUnitName Name { get { return mName; } set { mName = value; } }
		internal IfcSIUnit() : base() { }
		internal IfcSIUnit(DatabaseIfc db, IfcSIUnit u, DuplicateOptions options) : base(db, u, options) { mPrefix = u.mPrefix; mName = u.mName; }
		public IfcSIUnit(DatabaseIfc db, IfcUnitEnum type, IfcSIPrefix prefix, IfcSIUnitName name) : base(db, type) { mPrefix = prefix; mName = name; }

		/// <summary>
		/// NONE and any prefix not listed give 1, so an unprefixed unit scales by 1.
		/// </summary>
		private static double prefixFactor(IfcSIPrefix prefix)
		{
			switch (prefix)
			{
				case IfcSIPrefix.EXA: return 1e18;
				case IfcSIPrefix.PETA: return 1e15;
				case IfcSIPrefix.TERA: return 1e12;
				case IfcSIPrefix.GIGA: return 1e9;
				case IfcSIPrefix.MEGA: return 1e6;
				case IfcSIPrefix.KILO: return 1e3;
				case IfcSIPrefix.HECTO: return 1e2;
				case IfcSIPrefix.DECA: return 1e1;
				case IfcSIPrefix.DECI: return 1e-1;
				case IfcSIPrefix.CENTI: return 1e-2;
				case IfcSIPrefix.MILLI: return 1e-3;
				case IfcSIPrefix.MICRO: return 1e-6;
				case IfcSIPrefix.NANO: return 1e-9;
				case IfcSIPrefix.PICO: return 1e-12;
				case IfcSIPrefix.FEMTO: return 1e-15;
				case IfcSIPrefix.ATTO: return 1e-18;
			}
			return 1;
		}
		/// <summary>The prefix's factor, raised to the unit's power for squared and cubic metres.</summary>
		public override double SIFactor
		{
			get
			{
				// Example: MILLI with SQUARE_METRE gives 1e-3 squared, or 1e-6 square metres per
				// unit, and CUBIC_METRE gives 1e-9.
				double f = prefixFactor(mPrefix);
				if (mName == IfcSIUnitName.SQUARE_METRE)
					return f * f;
				if (mName == IfcSIUnitName.CUBIC_METRE)
					return f * f * f;
				// The SI mass unit is the kilogram, so a gram counts as 1/1000. KILO with GRAM
				// gives 1e3 / 1000 = 1.
				if (mName == IfcSIUnitName.GRAM)
					return f / 1000;
				// Other names, such as newton, pascal or radian, take the prefix factor unchanged.
				return f;
			}
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Dimensions are written * because they follow from the name, and NONE is written $
			// (unset); the order is *, unit type, prefix, name.
			return "*," + StepText.Enum(mUnitType) + "," + (mPrefix == IfcSIPrefix.NONE ? "$" : StepText.Enum(mPrefix)) + "," + StepText.Enum(mName);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// base.parse reads the dimensions field and the unit type, so only the prefix and name
			// remain.
			base.parse(str, ref pos, release, len, dictionary);
			// When ReadEnum returns false, the prefix is set back to NONE, the value the writer
			// puts $ for.
			if (!StepText.ReadEnum(str, ref pos, len, ref mPrefix))
				mPrefix = IfcSIPrefix.NONE;
			StepText.ReadEnum(str, ref pos, len, ref mName);
		}
	}

	/// <summary>IfcMeasureWithUnit: ValueComponent IfcValue; UnitComponent IfcUnit.</summary>
	[Serializable]
	public partial class IfcMeasureWithUnit : BaseClassIfc
	{
		internal IfcValue mValueComponent = null;
		internal IfcUnit mUnitComponent = null;
		public IfcValue ValueComponent { get { return mValueComponent; } set { mValueComponent = value; } }
		public IfcUnit UnitComponent { get { return mUnitComponent; } set { mUnitComponent = value; } }
		internal IfcMeasureWithUnit() : base() { }
		/// <summary>
		/// The value object is shared with the source by reference, and only the unit is duplicated
		/// into db.
		/// </summary>
		internal IfcMeasureWithUnit(DatabaseIfc db, IfcMeasureWithUnit m, DuplicateOptions options) : base(db, m) { mValueComponent = m.mValueComponent; mUnitComponent = db.Factory.Duplicate(m.mUnitComponent, options); }
		/// <summary>
		/// The database is taken from the unit, so unit must not be null.
		/// </summary>
		public IfcMeasureWithUnit(IfcValue value, IfcUnit unit) : base(unit.Database) { mValueComponent = value; mUnitComponent = unit; }
		/// <summary>
		/// A missing value is written $, and IfcValue.Parse reads that back as null.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return (mValueComponent == null ? "$" : mValueComponent.ToStepValue()) + "," + ParserSTEP.ObjToLinkString(mUnitComponent); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The whole field goes to IfcValue.Parse, so $ or an unknown type leaves
			// ValueComponent null.
			mValueComponent = IfcValue.Parse(ParserSTEP.StripField(str, ref pos, len));
			mUnitComponent = StepText.ReadLink<IfcUnit>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcConversionBasedUnit: IfcNamedUnit's attributes; Name IfcLabel; ConversionFactor IfcMeasureWithUnit.</summary>
	[Serializable]
	public partial class IfcConversionBasedUnit : IfcNamedUnit, NamedObjectIfc
	{
		internal string mName = "";
		internal IfcMeasureWithUnit mConversionFactor = null;
		/// <summary>
		/// The setter turns null into an empty name, but the constructors assign mName directly.
		/// </summary>
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public IfcMeasureWithUnit ConversionFactor { get { return mConversionFactor; } set { mConversionFactor = value; } }
		internal IfcConversionBasedUnit() : base() { }
		internal IfcConversionBasedUnit(DatabaseIfc db, IfcConversionBasedUnit u, DuplicateOptions options) : base(db, u, options) { mName = u.mName; mConversionFactor = db.Factory.Duplicate(u.mConversionFactor, options); }
		/// <summary>
		/// The database comes from the conversion factor, which must not be null.
		/// </summary>
		public IfcConversionBasedUnit(IfcUnitEnum type, string name, IfcMeasureWithUnit conversionFactor) : base(conversionFactor.Database, type)
		{
			mName = name;
			mConversionFactor = conversionFactor;
		}
		public override double SIFactor
		{
			get
			{
				// Without a factor the unit counts as 1:1 with SI.
				if (mConversionFactor == null)
					return 1;
				// A value that is not a measure, or a missing value, counts as 1.
				double value = mConversionFactor.ValueComponent is IfcMeasureValue m ? m.Measure : 1;
				IfcNamedUnit unit = mConversionFactor.UnitComponent as IfcNamedUnit;
				// Example: an inch of IfcLengthMeasure(0.0254) over an unprefixed metre gives
				// 0.0254 × 1 = 0.0254. A unit that refers to another conversion-based unit
				// multiplies through that unit's SIFactor in turn.
				return value * (unit == null ? 1 : unit.SIFactor);
			}
		}
		/// <summary>
		/// The named unit's dimensions and type come first, then the name and the factor link, in
		/// the order parse reads them.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Str(mName) + "," + ParserSTEP.ObjToLinkString(mConversionFactor); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mName = StepText.ReadString(str, ref pos, len);
			mConversionFactor = StepText.ReadLink<IfcMeasureWithUnit>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcUnitAssignment: Units SET of IfcUnit.</summary>
	[Serializable]
	public partial class IfcUnitAssignment : BaseClassIfc
	{
		/// <summary>The length units a model can be set up in.</summary>
		public enum Length { Millimetre, Centimetre, Metre, Inch, Foot }

		internal SET<IfcUnit> mUnits = new SET<IfcUnit>();
		public SET<IfcUnit> Units { get { return mUnits; } }

		internal IfcUnitAssignment() : base() { }
		internal IfcUnitAssignment(DatabaseIfc db, IfcUnitAssignment u, DuplicateOptions options) : base(db, u)
		{
			// Each unit is duplicated into db and added in the source set's order.
			foreach (IfcUnit unit in u.mUnits)
				mUnits.Add(db.Factory.Duplicate(unit, options));
		}
		public IfcUnitAssignment(DatabaseIfc db) : base(db) { }

		/// <summary>The unit of type, null for none.</summary>
		public IfcNamedUnit this[IfcUnitEnum type] { get { return mUnits.OfType<IfcNamedUnit>().FirstOrDefault(x => x.UnitType == type); } }
		/// <summary>Puts unit in place of the unit of its type.</summary>
		public void SetUnit(IfcNamedUnit unit)
		{
			// Removing the existing unit first keeps one unit of this type when units are set
			// through here; the new unit is added whether or not one was replaced.
			IfcNamedUnit existing = this[unit.UnitType];
			if (existing != null)
				mUnits.Remove(existing);
			mUnits.Add(unit);
		}
		/// <summary>SI units per model unit of type (1 without one).</summary>
		public double ScaleSI(IfcUnitEnum type)
		{
			// Example: a millimetre length unit gives 0.001; a model with no unit of the type
			// counts as already SI and gives 1.
			IfcNamedUnit unit = this[type];
			return unit == null ? 1 : unit.SIFactor;
		}
		/// <summary>Sets the length unit (and the area, volume and angle units, radians or degrees by the factory's options); the model's ScaleSI follows the length unit.</summary>
		public IfcUnitAssignment SetUnits(Length length)
		{
			DatabaseIfc db = mDatabase;
			IfcNamedUnit lengthUnit;
			switch (length)
			{
				case Length.Millimetre:
					lengthUnit = new IfcSIUnit(db, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.MILLI, IfcSIUnitName.METRE);
					break;
				case Length.Centimetre:
					lengthUnit = new IfcSIUnit(db, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.CENTI, IfcSIUnitName.METRE);
					break;
				case Length.Inch:
					// The inch is a conversion-based unit of 0.0254 unprefixed metres with length
					// exponent 1, so its SIFactor is 0.0254; the foot below gives 0.3048 the same
					// way.
					lengthUnit = conversion(db, IfcUnitEnum.LENGTHUNIT, "inch", 0.0254, new IfcSIUnit(db, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.NONE, IfcSIUnitName.METRE), 1);
					break;
				case Length.Foot:
					lengthUnit = conversion(db, IfcUnitEnum.LENGTHUNIT, "foot", 0.3048, new IfcSIUnit(db, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.NONE, IfcSIUnitName.METRE), 1);
					break;
				// Metre, and any value not listed, falls to an unprefixed metre with factor 1.
				default:
					lengthUnit = new IfcSIUnit(db, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.NONE, IfcSIUnitName.METRE);
					break;
			}
			SetUnit(lengthUnit);
			// An SI length passes its prefix on, so millimetres give square and cubic millimetres
			// (factors 1e-6 and 1e-9). Inch and foot keep area and volume in plain square and
			// cubic metres.
			if (lengthUnit is IfcSIUnit si)
			{
				SetUnit(new IfcSIUnit(db, IfcUnitEnum.AREAUNIT, si.Prefix, IfcSIUnitName.SQUARE_METRE));
				SetUnit(new IfcSIUnit(db, IfcUnitEnum.VOLUMEUNIT, si.Prefix, IfcSIUnitName.CUBIC_METRE));
			}
			else
			{
				SetUnit(new IfcSIUnit(db, IfcUnitEnum.AREAUNIT, IfcSIPrefix.NONE, IfcSIUnitName.SQUARE_METRE));
				SetUnit(new IfcSIUnit(db, IfcUnitEnum.VOLUMEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.CUBIC_METRE));
			}
			// The radian is made in both cases, because with degrees it becomes the reference unit
			// of a conversion factor of π/180 with all exponents zero.
			IfcSIUnit radian = new IfcSIUnit(db, IfcUnitEnum.PLANEANGLEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.RADIAN);
			if (db.Factory.Options.AngleUnitsInRadians)
				SetUnit(radian);
			else
				SetUnit(conversion(db, IfcUnitEnum.PLANEANGLEUNIT, "degree", Math.PI / 180, radian, 0));
			// ScaleSI is set last from the length unit, for example 0.001 for millimetres or
			// 0.3048 for feet.
			db.ScaleSI = lengthUnit.SIFactor;
			return this;
		}
		/// <summary>Adds the SI units of a structural analysis model beside the length and angle units: force (newton), pressure (pascal),
		/// mass (kilogram), time (second) and temperature (degree Celsius), keeping any unit of those types already set.</summary>
		public IfcUnitAssignment SetStructuralUnits()
		{
			DatabaseIfc db = mDatabase;
			// Only types still missing get a unit, so a force or mass unit already set is kept.
			// The mass unit is KILO with GRAM, whose SIFactor is 1.
			foreach (Tuple<IfcUnitEnum, IfcSIPrefix, IfcSIUnitName> unit in new Tuple<IfcUnitEnum, IfcSIPrefix, IfcSIUnitName>[] {
				Tuple.Create(IfcUnitEnum.FORCEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.NEWTON), Tuple.Create(IfcUnitEnum.PRESSUREUNIT, IfcSIPrefix.NONE, IfcSIUnitName.PASCAL),
				Tuple.Create(IfcUnitEnum.MASSUNIT, IfcSIPrefix.KILO, IfcSIUnitName.GRAM), Tuple.Create(IfcUnitEnum.TIMEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.SECOND),
				Tuple.Create(IfcUnitEnum.THERMODYNAMICTEMPERATUREUNIT, IfcSIPrefix.NONE, IfcSIUnitName.DEGREE_CELSIUS) })
			{
				if (this[unit.Item1] == null)
					SetUnit(new IfcSIUnit(db, unit.Item1, unit.Item2, unit.Item3));
			}
			return this;
		}
		private static IfcConversionBasedUnit conversion(DatabaseIfc db, IfcUnitEnum type, string name, double factor, IfcNamedUnit unit, int lengthExponent)
		{
			// The factor is stored as a plane angle measure for angle units and as a length
			// measure otherwise; both feed the SIFactor of the conversion-based unit.
			IfcConversionBasedUnit result = new IfcConversionBasedUnit(type, name, new IfcMeasureWithUnit(type == IfcUnitEnum.PLANEANGLEUNIT ? (IfcValue)new IfcPlaneAngleMeasure(factor) : new IfcLengthMeasure(factor), unit));
			// lengthExponent is 1 for inch and foot and 0 for degree.
			result.Dimensions = new IfcDimensionalExponents(db, lengthExponent, 0, 0, 0, 0, 0, 0);
			return result;
		}

		/// <summary>
		/// Written as a list of links to the unit entities.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Links(mUnits); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Parsing appends to the set, so units read go beside any already present.
			mUnits.AddRange(StepText.ReadLinks<IfcUnit>(str, ref pos, len, dictionary));
			IfcNamedUnit length = this[IfcUnitEnum.LENGTHUNIT];
			// The length unit read, if any, sets the database's ScaleSI as SetUnits does; without
			// one, or without a database, ScaleSI stays as it was.
			if (length != null && mDatabase != null)
				mDatabase.ScaleSI = length.SIFactor;
		}
	}
}
