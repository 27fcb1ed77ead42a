// Replacement for the app's web API server: the endpoints that the app's services call, doing the
// real work in memory, seeded at start from seed.json. It also stands in for Facebook's Graph "me"
// call, answering the seed's test profile for any access token.
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
var jsonOptions = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
var store = new Store(seed, jsonOptions);
const string Success = "Success";

var api = app.MapGroup("/API");

api.MapPost("/Account/Register", (Account model) => store.Locked(() =>
{
    if (model.Has_Facebook)
    {
        var returning = store.Accounts.FirstOrDefault(a => a.Has_Facebook && Same(a.Email, model.Email));
        if (returning != null)
            return returning.Info(1);
    }
    if (store.Accounts.Any(a => Same(a.User_Name, model.User_Name)))
        return new AccountInfo { Status = 2 };
    if (store.Accounts.Any(a => Same(a.Email, model.Email)))
        return new AccountInfo { Status = 3 };
    if (!string.IsNullOrEmpty(model.Mobile_Number) && store.Accounts.Any(a => a.Mobile_Number == model.Mobile_Number))
        return new AccountInfo { Status = 4 };
    model.User_ID = store.Accounts.Count + 1;
    store.Accounts.Add(model);
    return model.Info(1);
}));

api.MapPost("/Account/Login", (Login model) => store.Locked(() =>
{
    var account = store.Accounts.FirstOrDefault(a => Same(a.User_Name, model.Username));
    if (account == null)
        return new AccountInfo { Status = 7 };
    return account.Password == model.Password ? account.Info(1) : new AccountInfo { Status = 6 };
}));

api.MapPost("/Account/UpdateData", (AccountInfo model) => Results.Json(store.Locked(() =>
{
    var account = store.Account(model.User_ID);
    if (account == null)
        return "User not found.";
    account.First_Name = model.Firstname;
    account.Last_Name = model.Lastname;
    account.Mobile_Number = model.Mobile_Number;
    account.Gender = model.Gender;
    return Success;
})));

api.MapPost("/Account/ChangePassword", (ChangePassword model) => Results.Json(store.Locked(() =>
{
    var account = store.Account(model.User_Id);
    if (account == null)
        return "User not found.";
    if (account.Password != model.CurrentPassword)
        return "Current password is incorrect.";
    account.Password = model.NewPassword;
    return Success;
})));

api.MapPost("/Account/UpdateGCMToken", (UpdateGCM model) => Results.Json(store.Locked(() =>
{
    var account = store.Account(model.User_ID);
    if (account == null)
        return "User not found.";
    account.GCMToken = model.GCMToken;
    account.GCM_Instance_Id = model.GCM_Instance_Id;
    app.Logger.LogInformation("GCM token of user {User_ID}: {GCMToken}", model.User_ID, model.GCMToken);
    return Success;
})));

api.MapGet("/Category/ReadAllCategories", (int UserId) => store.Locked(() => store.Categories));

api.MapGet("/MaterialType/ReadAllTypes", () => store.Locked(() => store.MaterialTypes));

api.MapGet("/Course/ReadAllCourses", () => store.Locked(() => store.Courses.Select(store.Describe).ToList()));

api.MapGet("/Course/ReadCourseByCategory", (int CategoryID) =>
    store.Locked(() => store.Courses.Where(c => c.Category_ID == CategoryID).Select(store.Describe).ToList()));

api.MapGet("/Course/ReadCourseById", (int CourseId) =>
    store.Locked(() => store.Describe(store.Courses.FirstOrDefault(c => c.Course_ID == CourseId))));

api.MapPost("/Course/AddCourse", (Course model) => Results.Json(store.Locked(() =>
{
    if (string.IsNullOrWhiteSpace(model.Course_Title) || store.Category(model.Category_ID) == null || store.MaterialType(model.Material_Type_ID) == null)
        return "Title, category and material type are required.";
    model.Course_ID = store.Courses.Max(c => c.Course_ID) + 1;
    store.Courses.Add(model);
    return Success;
})));

api.MapGet("/Interests/ReadUserInterests", (int User_Id) => store.Locked(() => store.Categories.Select(c => new Interest
{
    User_ID = User_Id,
    Category_ID = c.Category_Id,
    Category_Title = c.Category_Title,
    Category_Icon = c.Image_URL,
    Is_Interested = store.Interests.Contains((User_Id, c.Category_Id))
}).ToList()));

api.MapPost("/Interests/AddRemoveInterest", (Interest model) => Results.Json(store.Locked(() =>
{
    if (store.Category(model.Category_ID) == null)
        return "Category not found.";
    if (model.Is_Interested)
        store.Interests.Add((model.User_ID, model.Category_ID));
    else
        store.Interests.Remove((model.User_ID, model.Category_ID));
    return Success;
})));

api.MapGet("/Pocket/ReadUserPocket", (int User_Id) => store.Locked(() => store.Pockets.Where(p => p.User_ID == User_Id).Select(p =>
{
    var course = store.Describe(store.Courses.First(c => c.Course_ID == p.Course_ID));
    return new Pocket
    {
        User_ID = p.User_ID,
        Course_ID = course.Course_ID,
        Course_Title = course.Course_Title,
        Material_Type_Title = course.Material_Type_Title,
        Category_Title = course.Category_Title,
        Category_Icon = course.Category_Icon,
        Picture = course.Picture,
        Created_On = p.Created_On,
        Is_Pocket = true
    };
}).ToList()));

api.MapPost("/Pocket/AddRemovePocket", (Pocket model) => Results.Json(store.Locked(() =>
{
    if (!store.Courses.Any(c => c.Course_ID == model.Course_ID))
        return "Course not found.";
    var saved = store.Pockets.FirstOrDefault(p => p.User_ID == model.User_ID && p.Course_ID == model.Course_ID);
    if (model.Is_Pocket && saved == null)
        store.Pockets.Add(new Pocket { User_ID = model.User_ID, Course_ID = model.Course_ID, Created_On = DateTime.Now });
    else if (!model.Is_Pocket && saved != null)
        store.Pockets.Remove(saved);
    return Success;
})));

// Stand-in for Facebook's Graph API: the signed-in user's profile for any access token.
app.MapGet("/v2.9/me/", (string access_token) => string.IsNullOrEmpty(access_token)
    ? Results.Json(new { error = new { message = "An active access token must be used to query information about the current user.", type = "OAuthException", code = 2500 } }, statusCode: 400)
    : Results.Text(seed["FacebookProfile"].ToJsonString(), "application/json"));

app.Run();

static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
