/// <summary>
/// Four ambient occlusion mesh compression levels, from Off (0) to High (3).
/// </summary>
public enum GameEngineVertexAmbientOcclusionMeshCompression
{
    Off,
    Low,
    Medium,
    High
}
