/*
 * Checks push messaging against the stub server. One test checks that sign-in makes the app
 * register for push and send the device's instance ID for the signed-in user. The other tests hand
 * JSON messages to the listener service and wait for the category or course page each message
 * names, including after the app's activity has been finished.
 */
using Android.Gms.Gcm;
using Android.Gms.Gcm.Iid;
using Android.OS;
using SignUpCourses.Views;
using SignUpCourses.Views.Categories;
using SignUpCourses.Views.Courses;
using Xunit;
using static SignUpCourses.Tests.Phone;

namespace SignUpCourses.Tests
{
    public class PushTests
    {
        [Fact]
        public void PushRegistration_SendsThisDevicesTokenForTheSignedInUser()
        {
            var account = SignedIn();
            Shown<CategoriesPage>();
            // The server must log the user's ID and this device's instance ID. The colon after the
            // ID means the logged token has to end there, so a longer token that only starts with
            // this ID does not match.
            ServerLogged("GCM token of user " + account.User_ID + ": " + InstanceID.GetInstance(null).Id + ":");
        }

        /// <summary>
        /// Builds the message the way push delivery does: the JSON goes under the "message" key and
        /// is handed straight to the listener service.
        /// </summary>
        static void Push(string json)
        {
            var data = new Bundle();
            data.PutString("message", json);
            GcmListenerService.DeliverMessage("gcm-sender", data);
        }

        [Fact]
        public void PushNotification_OpensThatCategoryOrThatCourse()
        {
            SignedIn();
            Shown<CategoriesPage>();

            // A NewCourses message opens a HomePage whose title is the message's ParamStr.
            Push("{\"ActionType\":\"NewCourses\",\"ID\":2,\"ParamStr\":\"Design\"}");
            Until(() => Top() is HomePage home && home.Title == "Design", "the category's page");

            // A CourseApproval_Accepted message opens that course's info page, titled with
            // ParamStr.
            Push("{\"ActionType\":\"CourseApproval_Accepted\",\"ID\":5,\"ParamStr\":\"Languages\"}");
            var course = Shown<CourseInfoPage>();
            Until(() => Labels(course).Contains("Spanish A1"), "the course");
            Assert.Equal("Languages", course.Title);
        }

        [Fact]
        public void PushNotification_AfterTheActivityIsDestroyed_StartsOneNewActivity()
        {
            // The same steps as SignedIn, but the activity returned by Launch is kept so that it
            // can be finished.
            Remember(SignUpOnServer(NewName()));
            var activity = Launch();
            Shown<CategoriesPage>();
            OnMain(() => activity.Finish());

            Push("{\"ActionType\":\"NewCourses\",\"ID\":2,\"ParamStr\":\"Design\"}");
            Until(() => Top() is HomePage home && home.Title == "Design", "the category's page");
            Push("{\"ActionType\":\"NewCourses\",\"ID\":1,\"ParamStr\":\"Programming\"}");
            Until(() => Top() is HomePage home && home.Title == "Programming", "the other category's page");
            // This empty main-thread call lets main-thread work queued before it finish, so screen
            // lines from the second message are written before they are counted.
            OnMain(() => { });
            // Launch cleared the screen lines, so this count covers only this test. Exactly one
            // line means only one page was opened for the second message.
            Assert.Equal(1, Count("HomePage \"Programming\""));
        }
    }
}
