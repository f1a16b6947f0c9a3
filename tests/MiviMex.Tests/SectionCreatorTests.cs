/*
 * Drives SectionCreatorModel.Process against an in-memory Document. Each test builds a DirectShape
 * wall and sets a Reference as the selection's UserPick. It then checks the ViewSection elements
 * left in the document and the view the UIDocument was asked to open. Run wires the
 * ExternalCommandData chain up from the document, so the model meets the pick as if a user had
 * made it. The last tests check the command's availability rule and the pick filter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brimeto.Ribbon.Resources;
using Brimeto.Ribbon.SectionCreator;
using Brimeto.Ribbon.Utils;
using Xunit;

namespace MiviMex.Tests
{
    // The SectionCreator job behind the licence check, on the Revit stand-in: a test plays the user who picks a face
    public class SectionCreatorTests
    {
        // A 10 x 0.5 x 3 wall whose faces at y = 0 and y = 0.5 are its sides
        private static Element Wall(Document doc)
        {
            // The transaction wraps the element creation, and the wall is returned only after
            // Commit.
            using (var transaction = new Transaction(doc, "Wall"))
            {
                transaction.Start();
                var corners = new[] { new XYZ(0, 0, 0), new XYZ(10, 0, 0), new XYZ(10, 0.5, 0), new XYZ(0, 0.5, 0) };
                // Each corner joins the next; (i + 1) % 4 closes the loop from (0, 0.5) back to
                // (0, 0).
                var profile = corners.Select((c, i) => (Curve)Line.CreateBound(c, corners[(i + 1) % 4])).ToList();
                // Extruding the rectangle 3 along BasisZ gives a solid spanning z 0 to 3.
                Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(profile) }, XYZ.BasisZ, 3);
                var wall = DirectShape.CreateElement(doc, new ElementId(BuiltInCategory.OST_Walls));
                wall.SetShape(new List<GeometryObject> { solid });
                transaction.Commit();
                return wall;
            }
        }

        private static Result Run(Document doc, Reference pick, out UIDocument uiDocument, out string message)
        {
            // Created only for its effect on the document; the object itself is not kept.
            new ViewFamilyType(doc, ViewFamily.Section);
            uiDocument = new UIDocument(doc);
            // UserPick is the reference handed back when the model asks the selection for a pick.
            uiDocument.Selection.UserPick = pick;
            // The model reaches the UIDocument through data.Application.ActiveUIDocument.
            var data = new ExternalCommandData { Application = new UIApplication(doc.Application) { ActiveUIDocument = uiDocument } };
            message = "";
            // message starts empty and is passed by ref so the model can set it.
            return new SectionCreatorModel().Process(data, ref message, new ElementSet());
        }

        /// <summary>
        /// Only ViewSection elements are counted, so the wall and the view family type never show
        /// up here.
        /// </summary>
        private static List<ViewSection> Sections(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(ViewSection)).Cast<ViewSection>().ToList();

        [Fact]
        public void PickedFaceGivesADetailSectionAlongItsNormalThatRevitOpens()
        {
            var doc = new Document("Project");
            Element wall = Wall(doc);

            // The point (4, 0.5, 1.5) lies on the wall's side at y = 0.5.
            Result result = Run(doc, new Reference(wall, ElementReferenceType.REFERENCE_TYPE_SURFACE, new XYZ(4, 0.5, 1.5)), out UIDocument uiDocument, out _);

            Assert.Equal(Result.Succeeded, result);
            ViewSection section = Assert.Single(Sections(doc));
            Assert.Same(section, uiDocument.RequestedView);
            // The view direction must be parallel to Y, the normal of the picked face.
            Assert.True(Utils.VectorsAreParallel(section.CropBox.Transform.BasisZ, XYZ.BasisY));
            Assert.Equal(ViewDetailLevel.Medium, section.DetailLevel);
            Assert.False(section.CropBoxActive);
            // the box keeps its centre at the wall's centre
            BoundingBoxXYZ box = section.CropBox;
            // The box centre, Min and Max averaged, maps through the transform to (5, 0.25, 1.5):
            // half of 10, half of 0.5 and half of 3.
            Assert.True(box.Transform.OfPoint((box.Min + box.Max) / 2).IsAlmostEqualTo(new XYZ(5, 0.25, 1.5)));
        }

        [Fact]
        public void PickWhereNoPlanarFaceLiesFailsWithTheErrorDialogAndNoView()
        {
            var doc = new Document("Project");
            Element wall = Wall(doc);
            var console = new StringWriter();
            TextWriter output = Console.Out;
            Console.SetOut(console);
            Result result;
            try
            {
                // y = 2 lies outside the wall, which spans y 0 to 0.5, so the pick has no planar
                // face.
                result = Run(doc, new Reference(wall, ElementReferenceType.REFERENCE_TYPE_SURFACE, new XYZ(4, 2, 1.5)), out UIDocument uiDocument, out _);
                Assert.Null(uiDocument.RequestedView);
            }
            finally
            {
                Console.SetOut(output);
            }

            Assert.Equal(Result.Failed, result);
            Assert.Contains(LocalisedTexts.FaceNotPlanarErrorMsg, console.ToString());
            Assert.Empty(Sections(doc));
        }

        [Fact]
        public void FaceInALinkedDocumentGivesABoxCarryingTheLinksTransform()
        {
            var linked = new Document("Linked");
            Element wall = Wall(linked);
            var doc = new Document("Host");
            // The link moves everything in the linked document 100 along X.
            var link = new RevitLinkInstance(doc, linked, Transform.CreateTranslation(new XYZ(100, 0, 0)));
            // CreateLinkReference turns the pick in the linked document into one made through the
            // link instance.
            Reference pick = new Reference(wall, ElementReferenceType.REFERENCE_TYPE_SURFACE, new XYZ(4, 0.5, 1.5)).CreateLinkReference(link);

            Assert.Equal(Result.Succeeded, Run(doc, pick, out _, out _));

            BoundingBoxXYZ box = Assert.Single(Sections(doc)).CropBox;
            Assert.True(Utils.VectorsAreParallel(box.Transform.BasisZ, XYZ.BasisY));
            // Same centre as for a wall in the host, moved 100 along X by the link: (105, 0.25,
            // 1.5).
            Assert.True(box.Transform.OfPoint((box.Min + box.Max) / 2).IsAlmostEqualTo(new XYZ(105, 0.25, 1.5)));
        }

        [Fact]
        public void ButtonIsAvailableOnlyWithADocumentOpen()
        {
            var uiApplication = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            var availability = new Availability();
            // With no active document the button is unavailable.
            Assert.False(availability.IsCommandAvailable(uiApplication, new CategorySet()));

            uiApplication.ActiveUIDocument = new UIDocument(new Document("Project"));
            Assert.True(availability.IsCommandAvailable(uiApplication, new CategorySet()));
        }

        [Fact]
        public void PickThatIsNotAFaceIsRefusedByTheFilter()
        {
            var doc = new Document("Project");
            Element wall = Wall(doc);

            Assert.Throws<Autodesk.Revit.Exceptions.OperationCanceledException>(() =>
                Run(doc, new Reference(wall, ElementReferenceType.REFERENCE_TYPE_LINEAR, new XYZ(10, 0.5, 1.5)), out _, out _));
            Assert.Empty(Sections(doc));
        }
    }
}
