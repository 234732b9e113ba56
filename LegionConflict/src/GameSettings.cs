/*
 * Holds shared game settings and raises GameSettingsChanged with the property name, which
 * CallerMemberName fills in, whenever a setter runs; BlockSize raises it even when the value is
 * unchanged.
 */
using System.Runtime.CompilerServices;
using SFML.System;

namespace LegionConflict;

public class GameSettings
{
    public event EventHandler<string>? GameSettingsChanged; 
    
    private Vector2f _blockSize;
    public Vector2f BlockSize
    {
        get => _blockSize;
        set
        {
            _blockSize = value;
            OnPropertyChanged();
        }
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void OnPropertyChanged([CallerMemberName] string property = "")
    {
        GameSettingsChanged?.Invoke(this, property);
    }
}
