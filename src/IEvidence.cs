/// <summary>
/// Contract for evidence objects, which return a prompt string from GetPromt.
/// </summary>
public interface IEvidence
{
    string GetPromt();
    
}
