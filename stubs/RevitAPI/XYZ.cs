// Stand-in for Autodesk Revit's RevitAPI.dll (not Autodesk's code): vectors, transforms, planes and bounding boxes (real math).
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        internal const double Tolerance = 1e-9;

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        // New objects on every call, so reference comparisons behave as in Revit.
        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator -(XYZ a) => new XYZ(-a.X, -a.Y, -a.Z);
        public static XYZ operator *(XYZ a, double d) => new XYZ(a.X * d, a.Y * d, a.Z * d);
        public static XYZ operator *(double d, XYZ a) => a * d;
        public static XYZ operator /(XYZ a, double d) => new XYZ(a.X / d, a.Y / d, a.Z / d);

        public XYZ Add(XYZ source) => this + source;
        public XYZ Multiply(double value) => this * value;
        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;

        public XYZ CrossProduct(XYZ source)
        {
            return new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);
        }

        public double GetLength() => Math.Sqrt(DotProduct(this));
        public double DistanceTo(XYZ source) => (this - source).GetLength();
        public bool IsZeroLength() => GetLength() < Tolerance;

        public XYZ Normalize()
        {
            double length = GetLength();
            return length < Tolerance ? new XYZ(X, Y, Z) : this / length;
        }

        // atan2 stays accurate near 0 and pi, where acos of the dot product would not.
        public double AngleTo(XYZ source) => Math.Atan2(CrossProduct(source).GetLength(), DotProduct(source));

        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, Tolerance);

        public bool IsAlmostEqualTo(XYZ source, double tolerance)
        {
            return Math.Abs(X - source.X) <= tolerance && Math.Abs(Y - source.Y) <= tolerance && Math.Abs(Z - source.Z) <= tolerance;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000}, {2:0.000000000})", X, Y, Z);
        }
    }

    public class Transform
    {
        private Transform(XYZ basisX, XYZ basisY, XYZ basisZ, XYZ origin)
        {
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
            Origin = origin;
        }

        public Transform(Transform source) : this(source.BasisX, source.BasisY, source.BasisZ, source.Origin) { }

        public static Transform Identity => new Transform(XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ, XYZ.Zero);

        /// <summary>
        /// The basis vectors are read-only here, whereas Revit's Transform lets BasisX, BasisY and
        /// BasisZ be set just as Origin can be.
        /// </summary>
        public XYZ BasisX { get; }
        public XYZ BasisY { get; }
        public XYZ BasisZ { get; }
        public XYZ Origin { get; set; }
        public bool IsIdentity => BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ) && Origin.IsAlmostEqualTo(XYZ.Zero);

        internal double Determinant => BasisX.DotProduct(BasisY.CrossProduct(BasisZ));

        public Transform Inverse
        {
            get
            {
                double det = Determinant;
                if (Math.Abs(det) < XYZ.Tolerance)
                {
                    throw new Exceptions.InvalidOperationException("The transform is not invertible.");
                }
                XYZ r0 = BasisY.CrossProduct(BasisZ) / det, r1 = BasisZ.CrossProduct(BasisX) / det, r2 = BasisX.CrossProduct(BasisY) / det;
                var inverse = new Transform(new XYZ(r0.X, r1.X, r2.X), new XYZ(r0.Y, r1.Y, r2.Y), new XYZ(r0.Z, r1.Z, r2.Z), XYZ.Zero);
                inverse.Origin = -inverse.OfVector(Origin);
                return inverse;
            }
        }

        public static Transform CreateTranslation(XYZ vector)
        {
            return new Transform(XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ, vector);
        }

        // Right-hand rule about the axis through the point (Rodrigues' formula).
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            if (axis.IsZeroLength())
            {
                throw new Exceptions.ArgumentException("The rotation axis has zero length.");
            }
            XYZ k = axis.Normalize();
            double c = Math.Cos(angle), s = Math.Sin(angle);
            XYZ Rotate(XYZ v) => v * c + k.CrossProduct(v) * s + k * (k.DotProduct(v) * (1 - c));
            var rotation = new Transform(Rotate(XYZ.BasisX), Rotate(XYZ.BasisY), Rotate(XYZ.BasisZ), XYZ.Zero);
            rotation.Origin = origin - rotation.OfVector(origin);
            return rotation;
        }

        public XYZ OfVector(XYZ vec) => BasisX * vec.X + BasisY * vec.Y + BasisZ * vec.Z;
        public XYZ OfPoint(XYZ point) => Origin + OfVector(point);

        // result.OfPoint(p) == this.OfPoint(right.OfPoint(p))
        public Transform Multiply(Transform right)
        {
            return new Transform(OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ), OfPoint(right.Origin));
        }
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public Transform Transform { get; set; } = Transform.Identity;
        public bool Enabled { get; set; } = true;

        internal BoundingBoxXYZ Copy() => new BoundingBoxXYZ { Min = Min, Max = Max, Transform = new Transform(Transform), Enabled = Enabled };
    }

    public class Plane
    {
        private Plane(XYZ origin, XYZ normal, XYZ xVec)
        {
            Origin = origin;
            Normal = normal;
            XVec = xVec;
            YVec = normal.CrossProduct(xVec);
        }

        public XYZ Origin { get; }
        public XYZ Normal { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }

        public static Plane CreateByThreePoints(XYZ point1, XYZ point2, XYZ point3)
        {
            XYZ normal = (point2 - point1).CrossProduct(point3 - point1);
            if (normal.IsZeroLength())
            {
                throw new Exceptions.ArgumentException("The points are collinear.");
            }
            return new Plane(point1, normal.Normalize(), (point2 - point1).Normalize());
        }
    }
}
