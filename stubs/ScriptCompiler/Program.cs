// Stand-in for the Script# compiler: compiles the given C# sources with the Script# surface
// (stubs/ScriptSharp) through Roslyn, fails on any C# error, and writes the classes of the
// given sources (not of the -r ones) as one JavaScript file.
// Usage: ScriptCompiler <surface dir> <out.js> <file or folder>... [-r <file or folder>...]
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

string[] Files(string p) => Directory.Exists(p) ? Directory.GetFiles(p, "*.cs", SearchOption.AllDirectories) : new[] { p };
var paths = new List<(string, bool)>(); var emit = true;
foreach (var a in args.Skip(2)) if (a == "-r") emit = false; else paths.Add((Path.GetFullPath(a), emit));
bool Emitted(string f) => paths.Where(p => f == p.Item1 || f.StartsWith(p.Item1 + "/")).MaxBy(p => p.Item1.Length).Item2;
SyntaxTree Parse(string f) => CSharpSyntaxTree.ParseText(File.ReadAllText(f), path: f);
var surface = Files(args[0]).Select(Parse).ToList();
var trees = paths.SelectMany(p => Files(p.Item1)).Distinct().Select(Parse).ToList();
var comp = CSharpCompilation.Create("Script", surface.Concat(trees), null, new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
var errors = comp.GetDiagnostics().Where(d => d.Severity == DiagnosticSeverity.Error).ToList();
errors.ForEach(Console.Error.WriteLine);
if (errors.Count > 0) return 1;

var typeNames = new Dictionary<string, string> { ["jQuery"] = "$", ["Json"] = "JSON", ["Window"] = "window", ["Document"] = "document",
    ["Arguments"] = "arguments", ["RegularExpression"] = "RegExp", ["Exception"] = "Error" };
var names = new Dictionary<string, string> { ["jQueryObject.Attribute"] = "attr", ["jQueryObject.Value"] = "val",
    ["List.Add"] = "push", ["List.Count"] = "length", ["String.Replace"] = "replaceAll" };
SemanticModel m = null;
// Only class declarations are emitted; interfaces, enums and structs in the sources give no
// JavaScript, whereas Script# also emits enums and registers interfaces.
var classes = trees.Where(t => Emitted(t.FilePath)).SelectMany(t => t.GetRoot().DescendantNodes().OfType<ClassDeclarationSyntax>()
    .Select(c => comp.GetSemanticModel(t).GetDeclaredSymbol(c))).ToList();
var order = new List<INamedTypeSymbol>();
void Visit(INamedTypeSymbol t)
{
    if (!classes.Contains(t) || order.Contains(t)) return;
    Visit(t.BaseType); order.Add(t);
}
classes.ForEach(Visit);
var js = new List<string> { "var $b = (o, m) => o[m].bind(o), $e = o => Object.keys(o).map(k => ({key: k, value: o[k]}));" };
var statics = new List<string>();
foreach (var t in order) js.Add(Class((ClassDeclarationSyntax)t.DeclaringSyntaxReferences[0].GetSyntax(), t));
Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(args[1])));
File.WriteAllLines(args[1], js.Concat(statics));
return 0;

bool Surface(ITypeSymbol t) => t != null && (surface.Contains(t.OriginalDefinition.DeclaringSyntaxReferences.FirstOrDefault()?.SyntaxTree)
    || t.GetAttributes().Any(a => a.AttributeClass.Name == "ImportedAttribute"));
string TypeName(ITypeSymbol t) => Surface(t) && typeNames.TryGetValue(t.Name, out var n) ? n : t.Name;
string Default(ITypeSymbol t) => t.SpecialType == SpecialType.System_Boolean ? "false" : t.IsValueType ? "0" : "null";
string Lit(object v) => v switch
{
    null => "null", bool b => b ? "true" : "false", string s => SymbolDisplay.FormatLiteral(s, true),
    _ => ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture)
};
string Params(IEnumerable<ParameterSyntax> ps) =>
    string.Join(", ", ps.Select(p => (p.Modifiers.Any(SyntaxKind.ParamsKeyword) ? "..." : "") + p.Identifier.Text));

string Class(ClassDeclarationSyntax c, INamedTypeSymbol t)
{
    m = comp.GetSemanticModel(c.SyntaxTree);
    var b = t.BaseType != null && !Surface(t.BaseType) ? t.BaseType.Name : null;
    // Each class becomes a global ES class named without its namespace, whether or not it has
    // IgnoreNamespace; Script# emits prototype-based constructor functions and keeps the namespace
    // unless that attribute is set.
    var r = $"var {t.Name} = class {t.Name}{(b == null ? "" : " extends " + b)} {{\n";
    var inits = "";
    foreach (var f in c.Members.OfType<FieldDeclarationSyntax>())
        foreach (var v in f.Declaration.Variables)
        {
            var s = (IFieldSymbol)m.GetDeclaredSymbol(v);
            var init = v.Initializer != null ? E(v.Initializer.Value) : Default(s.Type);
            if (s.IsStatic) statics.Add($"{t.Name}.{v.Identifier} = {init};"); else inits += $"this.{v.Identifier} = {init};\n";
        }
    var ctor = c.Members.OfType<ConstructorDeclarationSyntax>().FirstOrDefault();
    // super() always gets no arguments and any base(...) initializer is ignored, unlike Script#,
    // which passes base-constructor arguments on.
    if (ctor != null || inits != "")
        r += $"constructor({Params(ctor?.ParameterList.Parameters ?? default)}) {{\n"
            + (b == null ? "" : "super();\n")
            + inits + (ctor == null ? "" : S(ctor.Body)) + "}\n";
    foreach (var d in c.Members)
    {
        var st = d.Modifiers.Any(SyntaxKind.StaticKeyword) ? "static " : "";
        if (d is MethodDeclarationSyntax { Body: not null } md)
            r += $"{st}{md.Identifier}({Params(md.ParameterList.Parameters)}) {S(md.Body)}";
        // Only the first accessor is emitted, and always as a JavaScript getter; by default
        // Script# compiles properties to get_ and set_ methods.
        if (d is PropertyDeclarationSyntax p && p.AccessorList.Accessors[0] is { Body: not null } g)
            r += $"{st}get {p.Identifier}() {S(g.Body)}";
    }
    return r + "};";
}

// Other statements, such as while, for, switch, using or lock, throw NotSupportedException here,
// though Script# compiles them.
string S(StatementSyntax s) => s switch
{
    BlockSyntax b => "{\n" + string.Concat(b.Statements.Select(S)) + "}\n",
    LocalDeclarationStatementSyntax l => "let " + string.Join(", ", l.Declaration.Variables.Select(v =>
        v.Identifier.Text + (v.Initializer == null ? "" : " = " + E(v.Initializer.Value)))) + ";\n",
    ExpressionStatementSyntax e => E(e.Expression) + ";\n",
    IfStatementSyntax i => $"if ({E(i.Condition)}) {S(i.Statement)}" + (i.Else == null ? "" : "else " + S(i.Else.Statement)),
    ReturnStatementSyntax r => "return" + (r.Expression == null ? "" : " " + E(r.Expression)) + ";\n",
    ThrowStatementSyntax t => $"throw {E(t.Expression)};\n",
    ForEachStatementSyntax f => $"for (let {f.Identifier} of " + (m.GetTypeInfo(f.Expression).Type.Name == "Dictionary"
        ? $"$e({E(f.Expression)})" : E(f.Expression)) + ") " + S(f.Statement),
    TryStatementSyntax t => "try " + S(t.Block) + string.Concat(t.Catches.Select(k => $"catch ({k.Declaration.Identifier}) " + S(k.Block))),
    _ => throw new NotSupportedException(s.ToString())
};

string E(ExpressionSyntax x)
{
    var cv = m.GetConstantValue(x);
    if (cv.HasValue) return Lit(cv.Value);
    return x switch
    {
        ParenthesizedExpressionSyntax p => $"({E(p.Expression)})",
        CastExpressionSyntax c => E(c.Expression),
        ThisExpressionSyntax => "this",
        BaseExpressionSyntax => "super",
        AssignmentExpressionSyntax a => $"{E(a.Left)} {a.OperatorToken} {E(a.Right)}",
        BinaryExpressionSyntax b => $"({E(b.Left)} {b.OperatorToken} {E(b.Right)})",
        ConditionalExpressionSyntax c => $"({E(c.Condition)} ? {E(c.WhenTrue)} : {E(c.WhenFalse)})",
        PrefixUnaryExpressionSyntax u => u.OperatorToken + E(u.Operand),
        PostfixUnaryExpressionSyntax u => E(u.Operand) + u.OperatorToken,
        SimpleLambdaExpressionSyntax l => $"({l.Parameter.Identifier}) => " + Lambda(l.Body),
        ParenthesizedLambdaExpressionSyntax l => $"({Params(l.ParameterList.Parameters)}) => " + Lambda(l.Body),
        ElementAccessExpressionSyntax a => $"{E(a.Expression)}[{E(a.ArgumentList.Arguments[0].Expression)}]",
        ObjectCreationExpressionSyntax o => New(o),
        InvocationExpressionSyntax i => Call(i),
        _ => Member(x)
    };
}

string Lambda(CSharpSyntaxNode body) => body is BlockSyntax b ? S(b) : $"({E((ExpressionSyntax)body)})";

string New(ObjectCreationExpressionSyntax o)
{
    var t = (INamedTypeSymbol)m.GetTypeInfo(o).Type;
    var a = o.ArgumentList?.Arguments.Select(x => E(x.Expression)).ToList() ?? [];
    var r = t.Name == "List" ? "[]" : t.Name != "Dictionary" ? $"new {TypeName(t)}({string.Join(", ", a)})"
        : "{" + string.Join(", ", a.Chunk(2).Select(p => $"[{p[0]}]: {p[1]}")) + "}";
    return o.Initializer == null ? r : $"Object.assign({r}, {{" + string.Join(", ", o.Initializer.Expressions
        .Cast<AssignmentExpressionSyntax>().Select(e => $"{e.Left}: {E(e.Right)}")) + "})";
}

string Call(InvocationExpressionSyntax i)
{
    var s = m.GetSymbolInfo(i).Symbol;
    var a = i.ArgumentList.Arguments.Select(x => E(x.Expression)).ToList();
    var target = (i.Expression as MemberAccessExpressionSyntax)?.Expression;
    return (s.ContainingType.Name + "." + s.Name) switch
    {
        "jQuery.Select" or "jQuery.FromHtml" or "jQuery.FromObject" or "jQuery.FromElement" => $"$({string.Join(", ", a)})",
        "jQueryObject.Plugin" => E(target),
        "Script.Literal" => Regex.Replace((string)m.GetConstantValue(i.ArgumentList.Arguments[0].Expression).Value,
            @"\{(\d+)\}", g => a[int.Parse(g.Groups[1].Value) + 1]),
        "Script.Eval" => $"eval({a[0]})",
        "Script.Value" => $"({a[0]} || {a[1]})",
        "Script.IsValue" => $"({a[0]} != null)",
        "Type.GetField" => $"{a[0]}[{a[1]}]",
        "Type.SetField" => $"{a[0]}[{a[1]}] = {a[2]}",
        "Type.HasField" => $"({a[1]} in {a[0]})",
        "Type.GetScriptType" => $"typeof {a[0]}",
        "String.IsNullOrEmpty" => $"!{a[0]}",
        "List.RemoveAt" => $"{E(target)}.splice({a[0]}, 1)",
        _ => $"{E(i.Expression)}({string.Join(", ", a)})"
    };
}

string Member(ExpressionSyntax x)
{
    var ma = x as MemberAccessExpressionSyntax;
    if (ma?.Expression is TypeOfExpressionSyntax tof) return Lit(m.GetTypeInfo(tof.Type).Type.Name);
    var s = m.GetSymbolInfo(x).Symbol;
    if (s is ITypeSymbol ts) return TypeName(ts);
    if (s is ILocalSymbol or IParameterSymbol) return s.Name;
    var t = s.ContainingType;
    var o = s.IsStatic ? TypeName(t) : ma == null ? "this" : E(ma.Expression);
    var n = Surface(t) && t.Name == "jQueryObject" && s.Name.StartsWith("Get") ? s.Name[3..] : s.Name;
    // Only members of surface types get a lower-case first letter; members of the program's own
    // classes keep their C# case, whereas Script# lowercases them too unless PreserveCase applies.
    if (Surface(t)) n = names.TryGetValue(t.Name + "." + n, out var k) ? k : n == n.ToUpper() ? n.ToLower() : char.ToLower(n[0]) + n[1..];
    if (s is IMethodSymbol && !(x.Parent is InvocationExpressionSyntax i && i.Expression == x))
        return s.IsStatic ? $"{o}.{n}" : $"$b({o}, \"{n}\")";
    return (t.Name + "." + s.Name) switch
    {
        "jQuery.Document" => "$(document)",
        "Dictionary.Count" => $"Object.keys({o}).length",
        _ => $"{o}.{n}"
    };
}
