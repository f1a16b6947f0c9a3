using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Brimeto.AuthAPI;
using TordeLin;
using Brimeto.Ribbon.Resources;
using Brimeto.Ribbon.Utils;
using Brimeto.Ribbon.SelectionFilters;

namespace Brimeto.Ribbon.SectionCreator
{
    public class SectionCreatorModel : NORRALINModel
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlanarFace planarFace;
        /// <summary>
        /// Raises the change notification only when the face actually changes.
        /// </summary>
        private PlanarFace PlanarFace { get => planarFace; set { if (object.Equals(planarFace, value)) return; planarFace = value; NotifyPropertyChanged("PlanarFace"); } }

        public SectionCreatorModel() { }

        public override Result Process(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            Document doc = uiApp.ActiveUIDocument.Document;
            UIDocument uidoc = uiApp.ActiveUIDocument;

            // PickObject throws when the user cancels the pick, and Process does not catch it.
            FaceSelectionFilter fSelFilter = new FaceSelectionFilter(doc);
            //pass through the selection pickobject function which retrieves the planar face. Reference is this retrieved planar face.
            Reference faceRef = uidoc.Selection.PickObject(ObjectType.Face, fSelFilter, LocalisedTexts.PromptFaceSelection);
            // Set by GetElementFromRef when the face belongs to a linked model. Stays null for
            // host elements.
            RevitLinkInstance linkInstance = null;

            //retrieve the element from the picked face
            Element planarFaceElement = Utils.Utils.GetElementFromRef(doc, faceRef, ref linkInstance);

            //retrieve all the geometry of the planar face using the function "GetFaceFromElement"
            PlanarFace = Utils.Utils.GetFaceFromElement(planarFaceElement, faceRef, linkInstance) as PlanarFace;

            //error shown when the geometry of the planar face is not planar (unvalid as section needs to be cut on a planar object)
            if (PlanarFace == null)
            {
                // Also reached when no planar face lies under the picked point.
                Utils.Utils.ShowErrorTD(LocalisedTexts.Error, LocalisedTexts.FaceNotPlanarErrorMsg, LocalisedTexts.SectionCreatorDocsLink);
                return Result.Failed;
            }

            //Within this function the vectors will be classified as normal or parallel
            Tuple<XYZ, XYZ> vecTyped = GetVectors(planarFaceElement, faceRef, PlanarFace);

            // Compute the bounding box of the element.
            BoundingBoxXYZ bBox = planarFaceElement.get_BoundingBox(null);

            // The element's box is in its own document's coordinates. For a linked element, the
            // link transform moves it into host coordinates, where the face vectors already are.
            // This must happen before RotateBBox, which builds on the existing Transform.
            if (linkInstance != null)
            {
                Transform transform = linkInstance.GetTotalTransform();
                //Applying the link transform to the bounding box
                bBox.Transform = transform;
            }

            bBox = RotateBBox(bBox, vecTyped);

            // Throws when the document has no section view family type. Which type is first
            // depends on collector order.
            ViewFamilyType viewType = GetFirstViewType(doc);
            CreateSection(uiApp, viewType, bBox);

            return Result.Succeeded;
        }

        //generic function that defines the rectangular shape of the section starting from the two points of 
        //the bounding box and transformed into the new plane of the planar face
        public static CurveLoop CreateRectangle(Plane p, XYZ min, XYZ max)
        {
            // Precondition: max - min should lie in p, otherwise pC is off the plane of pA, pB and
            // pD. Example with XVec = X, YVec = Y, min (0,0,0) and max (4,2,0): pB (4,0,0), pC
            // (4,2,0), pD (0,2,0). A zero width or height makes Line.CreateBound throw.
            XYZ pA = min;
            Transform transX = Transform.CreateTranslation(p.XVec * (max - min).DotProduct(p.XVec));
            XYZ pB = transX.OfPoint(pA);
            XYZ pC = max;
            Transform transY = Transform.CreateTranslation(p.YVec * (max - min).DotProduct(p.YVec));
            XYZ pD = transY.OfPoint(pA);

            IList<Curve> curves = new List<Curve>();
            curves.Add(Line.CreateBound(pA, pB));
            curves.Add(Line.CreateBound(pB, pC));
            curves.Add(Line.CreateBound(pC, pD));
            curves.Add(Line.CreateBound(pD, pA));

            return CurveLoop.Create(curves);
        }

        //This function classifies to the normal as the norm of the face as usual, and retrieve the parallel depending on whether is a
        //vertical or a horizontal face. this will then be the XVec to transform the vectors so that the element is normally orientated
        private Tuple<XYZ, XYZ> GetVectors(Element element, Reference pickedRef, PlanarFace planarFace)
        {
            // The parallel vector is whichever face axis lies nearer the Z axis. If XVector is
            // between 45° and 135° from Z (mostly horizontal), YVector is used. For a horizontal
            // face both axes are at 90°, so YVector is taken.
            XYZ normVec = planarFace.FaceNormal;

            //the angle is taken from the Z axis, so depending on whether it is a vertical or horizontal element. If the angle is between
            //the ranges, that is the XVec, else is the YVec.
            double hAngle = XYZ.BasisZ.AngleTo(planarFace.XVector);

            XYZ parrVec;
            if (Math.PI / 4 < hAngle && hAngle < (3 * Math.PI) / 4)
            {
                parrVec = planarFace.YVector;
            }
            else
            {
                parrVec = planarFace.XVector;
            }

            return new Tuple<XYZ, XYZ>(normVec, parrVec);
        }

        //rotates the bounding box so that its Z axis follows the face normal and its X axis the parallel vector
        private BoundingBoxXYZ RotateBBox(BoundingBoxXYZ bBox, Tuple<XYZ, XYZ> vectors)
        {
            var normVec = vectors.Item1;
            var parrVec = vectors.Item2;
            XYZ refPoint = Utils.Utils.GetBoundingBoxCentroid(bBox);

            // A horizontal face has a normal parallel to Z, so the cross product is zero. Z then
            // serves as the axis, with an angle of 0 or π.
            XYZ rotAxis = normVec.CrossProduct(XYZ.BasisZ);
            if (rotAxis.IsZeroLength()) { rotAxis = XYZ.BasisZ; }
            double rotAngle = normVec.AngleTo(XYZ.BasisZ);

            // AngleTo gives 0 to π without a sign, so the rotation is tried one way and reversed
            // if Z does not end up along the normal. The check also accepts the opposite
            // direction.
            Transform rotTransf = Transform.CreateRotationAtPoint(rotAxis, rotAngle, refPoint);

            if (!Utils.Utils.VectorsAreParallel(rotTransf.BasisZ, normVec))
            {
                rotTransf = Transform.CreateRotationAtPoint(rotAxis, -rotAngle, refPoint);
            }

            Transform firstRotTransf;
            // Rounded to 10 decimals so that a vertical face counts as exactly 90°. Every other
            // face first gets a half turn (π) about X through the centroid, applied before the
            // tilt.
            if (Math.Round(rotAngle, 10) == Math.Round(Math.PI / 2.0, 10))
            {
                firstRotTransf = rotTransf;
            }
            else
            {
                Transform ninetyDegreeTransf = Transform.CreateRotationAtPoint(XYZ.BasisX, Math.PI, refPoint);
                firstRotTransf = rotTransf.Multiply(ninetyDegreeTransf);
            }

            // Same sign test as above, now turning about Z until X runs along the parallel vector.
            double hrtAngle = firstRotTransf.BasisX.AngleTo(parrVec);

            Transform hrotTransf = Transform.CreateRotationAtPoint(XYZ.BasisZ, hrtAngle, refPoint);
            Transform tRotTransf = firstRotTransf.Multiply(hrotTransf);

            if (!Utils.Utils.VectorsAreParallel(tRotTransf.BasisX, parrVec))
            {
                hrotTransf = Transform.CreateRotationAtPoint(XYZ.BasisZ, -hrtAngle, refPoint);
                tRotTransf = firstRotTransf.Multiply(hrotTransf);
            }

            // The rotation acts in the box's local coordinates, before the existing (link)
            // Transform. refPoint comes from Min and Max, so the box turns about its own centre.
            bBox.Transform = bBox.Transform.Multiply(tRotTransf);

            return bBox;
        }

        //find the first section view type
        private ViewFamilyType GetFirstViewType(Document doc)
        {
            var viewFamType = from elem in new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType))
                              let type = elem as ViewFamilyType
                              where type.ViewFamily == ViewFamily.Section
                              select type;

            return viewFamType.First();
        }

        //generic function that creates a detail section from the rotated bounding box and opens it
        private View CreateSection(UIApplication uiApp, ViewFamilyType viewType, BoundingBoxXYZ bBox)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            UIDocument uidoc = uiApp.ActiveUIDocument;
            using (Transaction trans = new Transaction(doc))
            {
                trans.Start(LocalisedTexts.SectionCreatorTransactionName);

                // Create the detail section.
                ViewSection detailSection = ViewSection.CreateDetail(doc, viewType.Id, bBox);
                detailSection.DetailLevel = ViewDetailLevel.Medium;
                detailSection.CropBoxActive = false;
                detailSection.CropBoxVisible = false;

                trans.Commit();

                // Requested only after Commit, so the new view already exists.
                uidoc.RequestViewChange(detailSection);

                return detailSection;
            }
        }

        //generic function that genertes the position of the projection of a point onto the plane of the annotation
        public XYZ ProjectOnto(Plane plane, XYZ p)
        {
            // Example: origin (0,0,0), normal Z and p (1,2,3) give a distance of 3 and a
            // projection of (1,2,0).
            var distance = SignedDistanceTo(plane, p);

            return p - (distance * plane.Normal);
        }

        //generic function that calculates the distance of a point P to the plane
        public double SignedDistanceTo(Plane plane, XYZ p)
        {
            // Positive on the side the normal points to, negative on the other. This is a true
            // distance only when Normal is a unit vector.
            var vector = p - plane.Origin;
            return plane.Normal.DotProduct(vector);
        }
     }

    /// <summary>
    /// Manual mode is needed because CreateSection starts and commits its own Transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class Command : AbstractCommand<SectionCreatorModel, Brimeto.AuthAPI.View.NORRALINDummyModalView<SectionCreatorModel>>
    {
        public override LeaseManager GetAppInfo() { return UserStatus.Status.LeaseManagerFromAssembly("SectionCreator", Assembly.GetExecutingAssembly(), "<LICENSE_PUBLIC_KEY_JWK>", true); }
    }
}
