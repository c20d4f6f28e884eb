// Stand-in for the app's back end, written for this project: minimal API + SignalR hub, all data in memory.
using System.Text.Json;
using Microsoft.AspNetCore.SignalR;

namespace BackEndStandIn;

/// <summary>Entry point; tests call Build, start the app and read codes through LastCode.</summary>
public static class Server
{
    static readonly Store store = new();

    /// <summary>The last one-time code sent to that e-mail address or mobile number (used or not), or null.</summary>
    public static string? LastCode(string to) => store.LastCode(to);

    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.AddSignalR();
        var app = builder.Build();
        var api = app.MapGroup("/api");

        // ---- account ----
        api.MapPost("/Account/Register", async (HttpContext ctx) =>
        {
            var b = await Body<RegisterRequest>(ctx);
            if (b is null || Blank(b.Email) || Blank(b.Password)) return Err("Email and password are required");
            return store.Register(b.FirstName ?? "", b.LastName ?? "", b.Email!.Trim(), b.Password!)
                ? Ok("Registration successful. Please log in.") : Err("Email is already registered");
        });
        api.MapPost("/Account/Login", async (HttpContext ctx) =>
        {
            var b = await Body<LoginRequest>(ctx);
            var user = b is null ? null : store.CheckLogin(b.Email, b.Password);
            return user is null ? Err("Invalid email or password") : Ok(store.IssueToken(user));
        });
        api.MapPost("/Account/ForgotPassword", async (HttpContext ctx) =>
        {
            var b = await Body<EmailRequest>(ctx);
            if (b is null || Blank(b.Email) || store.ByEmail(b.Email!) is null) return Err("User not found");
            store.SendCode(b.Email!);
            return Ok($"A reset code has been sent to {b.Email!.Trim()}");
        });
        api.MapPost("/Account/ResetPassword", async (HttpContext ctx) =>
        {
            var b = await Body<ResetRequest>(ctx);
            if (b is null || Blank(b.Email)) return Err("User not found");
            if (Blank(b.Password) || b.Password != b.ConfirmPassword) return Err("Password and confirm password do not match");
            var user = store.ByEmail(b.Email!);
            if (user is null) return Err("User not found");
            if (!store.UseCode(b.Email!, b.Otp)) return Err("Invalid or expired OTP");
            lock (store) user.Password = b.Password;
            return Ok("Password has been reset");
        });
        api.MapPost("/Account/RegisterWithMobile", async (HttpContext ctx) =>
        {
            var b = await Body<MobileRequest>(ctx);
            if (b is null || Blank(b.MobileNumber)) return Err("Mobile number is required");
            var number = b.MobileNumber!.Trim();
            store.ByMobileOrCreate(number);
            store.SendCode(number);
            return Ok($"OTP sent to {number}");
        });
        api.MapPost("/Account/VerifyOTP", async (HttpContext ctx) =>
        {
            var b = await Body<VerifyRequest>(ctx);
            var user = b is null || Blank(b.MobileNumber) ? null : store.ByMobile(b.MobileNumber!.Trim());
            if (user is null || !store.UseCode(b!.MobileNumber!, b.OtpNumber)) return Err("Invalid or expired OTP");
            return Ok(store.IssueToken(user));
        });

        // ---- user (auth) ----
        api.MapGet("/User/Profile", (HttpContext ctx) =>
        {
            var me = store.Caller(ctx);
            if (me is null) return Err("Unauthorized");
            lock (store)
                return Ok(new
                {
                    me.Id, me.FirstName, me.LastName, me.FullName, me.Email, me.ProfilePicUrl,
                    me.Age, me.Gender, me.Address, me.ZipCode, me.CountryId, me.StateId, me.CityId
                });
        });
        api.MapPost("/User/UploadProfilePicture", async (HttpContext ctx) =>
        {
            var me = store.Caller(ctx);
            if (me is null) return Err("Unauthorized");
            if (!ctx.Request.HasFormContentType) return Err("No file uploaded");
            var form = await ctx.Request.ReadFormAsync();
            if (!int.TryParse(form["userId"], out var userId) || userId != me.Id) return Err("User not found");
            var file = form.Files["file"] ?? form.Files.FirstOrDefault();
            if (file is null || file.Length == 0) return Err("No file uploaded");
            using var ms = new MemoryStream();
            await file.CopyToAsync(ms);
            var ext = Path.GetExtension(file.FileName).TrimStart('.').ToLowerInvariant();
            if (ext.Length == 0 || !ext.All(char.IsLetterOrDigit)) ext = "bin";
            var path = $"/pictures/{me.Id}/{Guid.NewGuid():N}.{ext}";
            lock (store)
            {
                store.Pictures[path] = ms.ToArray();
                me.ProfilePicUrl = $"{ctx.Request.Scheme}://{ctx.Request.Host}{path}";
            }
            return Ok("Profile picture updated");
        });
        app.MapGet("/pictures/{userId}/{name}", (string userId, string name) =>
        {
            byte[]? bytes;
            lock (store) store.Pictures.TryGetValue($"/pictures/{userId}/{name}", out bytes);
            return bytes is null ? Results.NotFound() : Results.File(bytes, ContentType(name));
        });
        api.MapPost("/User/UpdateProfile", async (HttpContext ctx) =>
        {
            var me = store.Caller(ctx);
            if (me is null) return Err("Unauthorized");
            var b = await Body<UpdateProfileRequest>(ctx);
            if (b is null || b.UserId != me.Id) return Err("User not found");
            lock (store)
            {
                var words = (b.FullName ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                me.FullName = string.Join(' ', words);
                me.FirstName = words.FirstOrDefault() ?? "";
                me.LastName = string.Join(' ', words.Skip(1));
                me.Age = b.Age; me.Gender = b.Gender; me.Address = b.Address; me.ZipCode = b.ZipCode;
                me.CountryId = b.CountryId; me.StateId = b.StateId; me.CityId = b.CityId;
            }
            return Ok("Profile updated");
        });
        api.MapPost("/User/ChangePassword", async (HttpContext ctx) =>
        {
            var me = store.Caller(ctx);
            if (me is null) return Err("Unauthorized");
            var b = await Body<ChangePasswordRequest>(ctx);
            if (b is null || b.UserId != me.Id) return Err("User not found");
            if (Blank(b.NewPassword)) return Err("New password is required");
            lock (store)
            {
                if (me.Password is null || me.Password != b.OldPassword) return Err("Old password is incorrect");
                me.Password = b.NewPassword;
            }
            return Ok("Password changed");
        });

        // ---- reference data ----
        var data = store.Data;
        api.MapGet("/Shared/CountryList", () => Ok(data.Countries));
        api.MapGet("/Shared/StateList", () => Ok(data.States));
        api.MapGet("/Shared/CityList", () => Ok(data.Cities));
        api.MapGet("/CoronaStatWorld", () => Ok(data.CoronaStatWorld));
        api.MapGet("/Shared/DoctorList", () => Ok(data.Doctors));
        api.MapGet("/Shared/DiagnosisCode", (string? searchText) => Ok(Search(data.DiagnosisCodes, searchText)));
        api.MapGet("/Shared/ProcedureCode", (string? searchText) => Ok(Search(data.ProcedureCodes, searchText)));
        api.MapGet("/Shared/FavouriteDiagnosisCode", () => Ok(data.DiagnosisCodes.Where(c => c.IsFavourite)));
        api.MapGet("/Shared/FavouriteProcedureCode", () => Ok(data.ProcedureCodes.Where(c => c.IsFavourite)));
        api.MapGet("/Shared/LevelOfCareCode", (string? searchText) =>
            Ok(data.LevelsOfCare.Where(l => Blank(searchText) || l.Name.Contains(searchText!.Trim(), StringComparison.OrdinalIgnoreCase))));

        // ---- chat (auth) ----
        api.MapGet("/Chat/ChatUsers", (HttpContext ctx) =>
        {
            var me = store.Caller(ctx);
            if (me is null) return Err("Unauthorized");
            lock (store) return Ok(store.Users.Where(u => u.Id != me.Id).Select(u => new { u.Id, u.FullName }).ToList());
        });
        api.MapGet("/Chat/ChatMessages/{recieverId:int}", (HttpContext ctx, int recieverId) =>
        {
            var me = store.Caller(ctx);
            if (me is null) return Err("Unauthorized");
            lock (store)
                return Ok(store.Messages
                    .Where(m => (m.SenderId == me.Id && m.RecieverId == recieverId) || (m.SenderId == recieverId && m.RecieverId == me.Id))
                    .OrderBy(m => m.CreatedOn).ToList());
        });
        api.MapPost("/Chat/SendMessage", async (HttpContext ctx, IHubContext<UserNotificationHub> hub) =>
        {
            var me = store.Caller(ctx);
            if (me is null) return Err("Unauthorized");
            var b = await Body<SendMessageRequest>(ctx);
            if (b is null || Blank(b.Message)) return Err("Message is required");
            ChatMessage msg;
            lock (store)
            {
                if (store.Users.All(u => u.Id != b.RecieverId)) return Err("User not found");
                msg = new ChatMessage(me.Id, b.RecieverId, b.Message!, DateTime.Now);
                store.Messages.Add(msg);
            }
            await hub.Clients.Group(b.RecieverId.ToString()).SendAsync("ReceiveMessage", msg);
            return Ok("Message sent");
        });
        app.MapHub<UserNotificationHub>("/UserNotificationHub");
        return app;
    }

    static Envelope Ok(object? result) => new(false, result, null);
    static Envelope Err(string message) => new(true, null, new ApiError(message));
    static bool Blank(string? s) => string.IsNullOrWhiteSpace(s);

    static IEnumerable<CodeEntry> Search(List<CodeEntry> list, string? text) =>
        Blank(text) ? list : list.Where(c => c.Code.Contains(text!.Trim(), StringComparison.OrdinalIgnoreCase)
                                          || c.Description.Contains(text!.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>Reads the JSON body (camelCase or any case); null when it is missing or malformed.</summary>
    static async Task<T?> Body<T>(HttpContext ctx) where T : class
    {
        try { return await JsonSerializer.DeserializeAsync<T>(ctx.Request.Body, JsonSerializerOptions.Web); }
        catch (JsonException) { return null; }
    }

    static string ContentType(string name) => Path.GetExtension(name).ToLowerInvariant() switch
    {
        ".jpg" or ".jpeg" => "image/jpeg",
        ".png" => "image/png",
        ".gif" => "image/gif",
        ".bmp" => "image/bmp",
        ".webp" => "image/webp",
        _ => "application/octet-stream",
    };
}

/// <summary>Hub for live chat: each connection joins the group named by its ?userId=N.</summary>
public class UserNotificationHub : Hub
{
    public override async Task OnConnectedAsync()
    {
        var userId = Context.GetHttpContext()?.Request.Query["userId"].ToString();
        if (!string.IsNullOrEmpty(userId)) await Groups.AddToGroupAsync(Context.ConnectionId, userId);
        await base.OnConnectedAsync();
    }
}

// ---- wire types ----
public record Envelope(bool IsError, object? Result, ApiError? ResponseException);
public record ApiError(string ExceptionMessage);
public record ChatMessage(int SenderId, int RecieverId, string Message, DateTime CreatedOn);
record RegisterRequest(string? FirstName, string? LastName, string? Email, string? Password);
record LoginRequest(string? Email, string? Password);
record EmailRequest(string? Email);
record ResetRequest(string? Email, string? Password, string? ConfirmPassword, string? Otp);
record MobileRequest(string? MobileNumber);
record VerifyRequest(string? MobileNumber, string? OtpNumber);
record UpdateProfileRequest(int UserId, string? FullName, int Age, string? Gender, string? Address,
    int CountryId, int StateId, int CityId, string? ZipCode);
record ChangePasswordRequest(int UserId, string? OldPassword, string? NewPassword);
record SendMessageRequest(int RecieverId, string? Message);

// ---- reference data from data.json ----
record IdName(int Id, string Name);
record State(int Id, string Name, int CountryId);
record City(int Id, string Name, int StateId);
record CoronaStat(string Country, int TotalCases, int TotalDeaths, int TotalRecovered);
record CodeEntry(string Code, string Description, bool IsFavourite);
record SeedUser(string FirstName, string LastName, string Email, string Password);
record Data(List<SeedUser> Users, List<IdName> Countries, List<State> States, List<City> Cities,
    List<CoronaStat> CoronaStatWorld, List<IdName> Doctors, List<CodeEntry> DiagnosisCodes,
    List<CodeEntry> ProcedureCodes, List<IdName> LevelsOfCare);

class User
{
    public int Id { get; set; }
    public string FirstName { get; set; } = "";
    public string LastName { get; set; } = "";
    public string FullName { get; set; } = "";
    public string Email { get; set; } = "";
    public string? Mobile { get; set; }
    public string? Password { get; set; }
    public string? ProfilePicUrl { get; set; }
    public int Age { get; set; }
    public string? Gender { get; set; }
    public string? Address { get; set; }
    public string? ZipCode { get; set; }
    public int CountryId { get; set; }
    public int StateId { get; set; }
    public int CityId { get; set; }
}

/// <summary>Users, tokens, codes, pictures and messages; every access holds the lock on the store.
/// One store per process, shared by every server built in it.</summary>
class Store
{
    public readonly Data Data;
    public readonly List<User> Users = new();
    public readonly List<ChatMessage> Messages = new();
    public readonly Dictionary<string, byte[]> Pictures = new();
    readonly Dictionary<string, (int UserId, DateTime Expiration)> tokens = new();
    readonly Dictionary<string, (string Code, DateTime SentAt, bool Used)> codes = new();
    static readonly TimeSpan CodeLifetime = TimeSpan.FromMinutes(10);

    public Store()
    {
        var file = Path.Combine(Path.GetDirectoryName(typeof(Store).Assembly.Location) ?? AppContext.BaseDirectory, "data.json");
        Data = JsonSerializer.Deserialize<Data>(File.ReadAllText(file), JsonSerializerOptions.Web)
               ?? throw new InvalidDataException("data.json is empty");
        foreach (var u in Data.Users ?? new()) Register(u.FirstName, u.LastName, u.Email, u.Password);
    }

    static string Key(string to) => to.Trim().ToLowerInvariant();

    public bool Register(string first, string last, string email, string password)
    {
        lock (this)
        {
            if (ByEmail(email) is not null) return false;
            Users.Add(new User
            {
                Id = Users.Count + 1, FirstName = first.Trim(), LastName = last.Trim(),
                FullName = $"{first.Trim()} {last.Trim()}".Trim(), Email = email.Trim(), Password = password
            });
            return true;
        }
    }

    public User? ByEmail(string? email)
    {
        if (string.IsNullOrWhiteSpace(email)) return null;
        lock (this) return Users.FirstOrDefault(u => u.Email.Equals(email.Trim(), StringComparison.OrdinalIgnoreCase));
    }

    public User? ByMobile(string number) { lock (this) return Users.FirstOrDefault(u => u.Mobile == number); }

    public User ByMobileOrCreate(string number)
    {
        lock (this)
        {
            var user = ByMobile(number);
            if (user is null) Users.Add(user = new User { Id = Users.Count + 1, Mobile = number, FullName = number });
            return user;
        }
    }

    public User? CheckLogin(string? email, string? password)
    {
        var user = ByEmail(email);
        lock (this) return user?.Password is not null && user.Password == password ? user : null;
    }

    public object IssueToken(User u)
    {
        var token = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(24));
        var expiration = DateTime.Now.AddDays(1);
        lock (this)
        {
            tokens[token] = (u.Id, expiration);
            return new { u.Id, u.FirstName, u.LastName, u.FullName, u.Email, u.ProfilePicUrl, Role = "User", Token = token, Expiration = expiration };
        }
    }

    /// <summary>The user whose valid token is in the Authorization: Bearer header, or null.</summary>
    public User? Caller(HttpContext ctx)
    {
        var header = ctx.Request.Headers.Authorization.ToString();
        if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return null;
        lock (this)
            return tokens.TryGetValue(header[7..].Trim(), out var t) && t.Expiration > DateTime.Now
                ? Users.FirstOrDefault(u => u.Id == t.UserId) : null;
    }

    /// <summary>Makes a new 4-digit code for that address or number and "sends" it: printed on the console.</summary>
    public void SendCode(string to)
    {
        var code = Random.Shared.Next(1000, 10000).ToString();
        lock (this) codes[Key(to)] = (code, DateTime.Now, false);
        Console.WriteLine($"Code for {to.Trim()}: {code}");
    }

    /// <summary>True, and the code used up, when it is the unused code sent to that address less than 10 minutes ago.</summary>
    public bool UseCode(string to, string? code)
    {
        lock (this)
        {
            if (!codes.TryGetValue(Key(to), out var c) || c.Used || c.Code != code?.Trim()
                || DateTime.Now - c.SentAt > CodeLifetime) return false;
            codes[Key(to)] = c with { Used = true };
            return true;
        }
    }

    public string? LastCode(string to) { lock (this) return codes.TryGetValue(Key(to), out var c) ? c.Code : null; }
}
