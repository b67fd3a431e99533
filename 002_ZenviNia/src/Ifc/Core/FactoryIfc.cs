using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rhino.Geometry;

namespace ZenviNia.Ifc
{
	/// <summary>Options of copying entities from one model into another.</summary>
	public partial class DuplicateOptions
	{
		/// <summary>Length tolerance of comparing geometry.</summary>
		public double DeviationTolerance { get; set; } = 1e-5;
		/// <summary>Copy what refers to the entity too (decomposition, assignments).</summary>
		public bool DuplicateDownstream { get; set; } = true;
		/// <summary>Copy the entity that hosts the copied one.</summary>
		public bool DuplicateHost { get; set; } = false;
		public bool DuplicatePresentationStyling { get; set; } = true;
		/// <summary>Geometry written the same (same STEP text) is copied once and shared.</summary>
		public bool CommonGeometry { get; set; } = false;
		/// <summary>The shared geometry of CommonGeometry, by STEP text.</summary>
		internal GeometryCache CommonGeometryCache { get; private set; } = new GeometryCache();

		public DuplicateOptions() { }
		public DuplicateOptions(double tolerance) { DeviationTolerance = tolerance; }
		public DuplicateOptions(DuplicateOptions options)
		{
			DeviationTolerance = options.DeviationTolerance;
			DuplicateDownstream = options.DuplicateDownstream;
			DuplicateHost = options.DuplicateHost;
			DuplicatePresentationStyling = options.DuplicatePresentationStyling;
			CommonGeometry = options.CommonGeometry;
			CommonGeometryCache = options.CommonGeometryCache;
		}

		internal partial class GeometryCache
		{
			internal Dictionary<string, IfcPolyline> Polylines = new Dictionary<string, IfcPolyline>();
			internal Dictionary<string, IfcProfileDef> Profiles = new Dictionary<string, IfcProfileDef>();
		}
	}

	/// <summary>Makes the entities a model shares (axes, origin, contexts) and copies entities into its model.</summary>
	public partial class FactoryIfc
	{
		/// <summary>Options of the entities the factory makes.</summary>
		public class FactoryOptions
		{
			public bool AngleUnitsInRadians { get; set; } = true;
			public bool GenerateOwnerHistory { get; set; } = true;
		}
		private DatabaseIfc mDatabase = null;
		public FactoryOptions Options { get; } = new FactoryOptions();
		internal bool mShareCommon = true;
		internal string mApplicationDeveloper = "ZenviNia", mApplicationFullName = "ZenviNia", mApplicationIdentifier = "ZenviNia", mApplicationVersion = "1.0";
		public string ApplicationDeveloper { get { return mApplicationDeveloper; } set { mApplicationDeveloper = value; } }
		public string ApplicationFullName { get { return mApplicationFullName; } set { mApplicationFullName = value; } }
		public string ApplicationIdentifier { get { return mApplicationIdentifier; } set { mApplicationIdentifier = value; } }
		public string ApplicationVersion { get { return mApplicationVersion; } set { mApplicationVersion = value; } }

		internal FactoryIfc(DatabaseIfc db) { mDatabase = db; }

		#region Duplicate
		/// <summary>Copies by source model and step id, so an entity shared in the source is copied once.</summary>
		private Dictionary<DatabaseIfc, Dictionary<int, BaseClassIfc>> mDuplicateMapping = new Dictionary<DatabaseIfc, Dictionary<int, BaseClassIfc>>();
		private static Dictionary<Type, ConstructorInfo> mCopyConstructors = new Dictionary<Type, ConstructorInfo>();

		/// <summary>The copy of entity in this factory's model (entity itself when it is already in it). Null gives null.</summary>
		public T Duplicate<T>(T entity, DuplicateOptions options)
		{
			BaseClassIfc e = entity as BaseClassIfc;
			if (e == null)
				return default(T);
			if (e.mDatabase == mDatabase)
				return entity;
			if (options == null)
				options = new DuplicateOptions(mDatabase.Tolerance);
			Dictionary<int, BaseClassIfc> mapping = null;
			if (e.mDatabase != null && e.StepId > 0)
			{
				if (!mDuplicateMapping.TryGetValue(e.mDatabase, out mapping))
					mDuplicateMapping[e.mDatabase] = mapping = new Dictionary<int, BaseClassIfc>();
				if (mapping.TryGetValue(e.StepId, out BaseClassIfc done))
					return (T)(object)done;
			}
			BaseClassIfc result = e.Duplicate(mDatabase, options) ?? DuplicateWorker(e, options);
			if (mapping != null && result != null)
				mapping[e.StepId] = result;
			return result is T t ? t : default(T);
		}
		/// <summary>Records copy as the copy of entity before its attributes are copied, so a reference back to entity finds it.</summary>
		internal void registerDuplicate(BaseClassIfc entity, BaseClassIfc copy)
		{
			if (entity.mDatabase == null || entity.StepId <= 0 || entity.mDatabase == mDatabase)
				return;
			if (!mDuplicateMapping.TryGetValue(entity.mDatabase, out Dictionary<int, BaseClassIfc> mapping))
				mDuplicateMapping[entity.mDatabase] = mapping = new Dictionary<int, BaseClassIfc>();
			mapping[entity.StepId] = copy;
		}
		public T Duplicate<T>(T entity) { return Duplicate(entity, new DuplicateOptions(mDatabase.Tolerance)); }
		/// <summary>A new copy of entity whatever was copied before. A non-empty globalId is given to the copy when it has one.</summary>
		internal BaseClassIfc ForcedDuplicate(BaseClassIfc entity, DuplicateOptions options, string globalId)
		{
			BaseClassIfc result = DuplicateWorker(entity, options);
			if (!string.IsNullOrEmpty(globalId) && result is IfcRoot root)
				root.GlobalId = globalId;
			return result;
		}
		/// <summary>A copy of entity made by its class's duplicate constructor (DatabaseIfc, the class, DuplicateOptions).</summary>
		internal BaseClassIfc DuplicateWorker(BaseClassIfc entity, DuplicateOptions options)
		{
			if (entity == null)
				return null;
			Type type = entity.GetType();
			ConstructorInfo constructor;
			lock (mCopyConstructors)
			{
				if (!mCopyConstructors.TryGetValue(type, out constructor))
				{
					constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { typeof(DatabaseIfc), type, typeof(DuplicateOptions) }, null);
					mCopyConstructors[type] = constructor;
				}
			}
			if (constructor == null)
				throw new NotImplementedException("No duplicate constructor for " + type.Name);
			try
			{
				return constructor.Invoke(new object[] { mDatabase, entity, options ?? new DuplicateOptions(mDatabase.Tolerance) }) as BaseClassIfc;
			}
			catch (TargetInvocationException x)
			{
				throw x.InnerException ?? x;
			}
		}
		#endregion
	}
}

namespace ZenviNia.Ifc
{
	public partial class FactoryIfc
	{
		private IfcCartesianPoint mOrigin = null, mOrigin2d = null;
		private IfcDirection mXAxis = null, mYAxis = null, mZAxis = null, mXAxisNegative = null, mYAxisNegative = null, mZAxisNegative = null;
		private IfcAxis2Placement3D mXYPlanePlacement = null;
		private IfcAxis2Placement2D mOrigin2dPlace = null;
		private IfcGeometricRepresentationContext mGeometricContext = null;
		private Dictionary<IfcGeometricRepresentationSubContext.SubContextIdentifier, IfcGeometricRepresentationSubContext> mSubContexts = new Dictionary<IfcGeometricRepresentationSubContext.SubContextIdentifier, IfcGeometricRepresentationSubContext>();

		/// <summary>The shared entities are made once when shared, else on each call.</summary>
		private T shared<T>(ref T field, Func<T> make) where T : BaseClassIfc
		{
			if (field != null && mShareCommon && field.mDatabase == mDatabase)
				return field;
			return field = make();
		}
		public IfcCartesianPoint Origin { get { return shared(ref mOrigin, () => new IfcCartesianPoint(mDatabase, 0, 0, 0)); } }
		public IfcCartesianPoint Origin2d { get { return shared(ref mOrigin2d, () => new IfcCartesianPoint(mDatabase, 0, 0)); } }
		public IfcDirection XAxis { get { return shared(ref mXAxis, () => new IfcDirection(mDatabase, 1, 0, 0)); } }
		public IfcDirection YAxis { get { return shared(ref mYAxis, () => new IfcDirection(mDatabase, 0, 1, 0)); } }
		public IfcDirection ZAxis { get { return shared(ref mZAxis, () => new IfcDirection(mDatabase, 0, 0, 1)); } }
		public IfcDirection XAxisNegative { get { return shared(ref mXAxisNegative, () => new IfcDirection(mDatabase, -1, 0, 0)); } }
		public IfcDirection YAxisNegative { get { return shared(ref mYAxisNegative, () => new IfcDirection(mDatabase, 0, -1, 0)); } }
		public IfcDirection ZAxisNegative { get { return shared(ref mZAxisNegative, () => new IfcDirection(mDatabase, 0, 0, -1)); } }
		/// <summary>The world coordinate system (origin, default axes).</summary>
		public IfcAxis2Placement3D XYPlanePlacement { get { return shared(ref mXYPlanePlacement, () => new IfcAxis2Placement3D(Origin)); } }
		public IfcAxis2Placement2D Origin2dPlace { get { return shared(ref mOrigin2dPlace, () => new IfcAxis2Placement2D(Origin2d)); } }
		/// <summary>The model's 3D geometric representation context (identifier unset, type Model, precision the tolerance).</summary>
		public IfcGeometricRepresentationContext GeometricRepresentationContext
		{
			get
			{
				if (mGeometricContext == null || mGeometricContext.mDatabase != mDatabase)
				{
					mGeometricContext = mDatabase.OfType<IfcGeometricRepresentationContext>().FirstOrDefault(x => !(x is IfcGeometricRepresentationSubContext) && x.CoordinateSpaceDimension == 3);
					if (mGeometricContext == null)
						mGeometricContext = new IfcGeometricRepresentationContext(mDatabase, 3, mDatabase.Tolerance);
				}
				return mGeometricContext;
			}
		}
		/// <summary>The sub context of the model context with this identifier (made on first use; Axis and Reference for graphs, the others model views).</summary>
		public IfcGeometricRepresentationSubContext SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier identifier)
		{
			if (mSubContexts.TryGetValue(identifier, out IfcGeometricRepresentationSubContext sub) && sub.mDatabase == mDatabase)
				return sub;
			IfcGeometricRepresentationContext context = GeometricRepresentationContext;
			string name = identifier.ToString();
			sub = context.HasSubContexts.FirstOrDefault(x => string.Compare(x.ContextIdentifier, name, true) == 0);
			if (sub == null)
			{
				IfcGeometricProjectionEnum view = identifier == IfcGeometricRepresentationSubContext.SubContextIdentifier.Annotation ? IfcGeometricProjectionEnum.PLAN_VIEW : IfcGeometricProjectionEnum.MODEL_VIEW;
				sub = new IfcGeometricRepresentationSubContext(context, name, view);
			}
			mSubContexts[identifier] = sub;
			return sub;
		}
	}
}
