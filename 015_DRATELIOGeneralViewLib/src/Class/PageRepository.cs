/*
 * Maps arbitrary keys to pages; the indexer returns null for unknown keys, and AddMapping throws
 * on a duplicate key.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace DRATELIO.GeneralViewLib.Class
{
  public class PageRepository
  {
    protected readonly Dictionary< object, Page > m_mapping;

    public PageRepository()
    {
      m_mapping = new Dictionary< object, Page >();
    }

    public PageRepository( Dictionary< object, Page > mapping )
    {
      m_mapping = mapping;
    }

    public PageRepository( PageRepository pageRepository )
    {
      // Shares, not copies, the other repository's dictionary, so pages added through either one
      // are visible in both.
      m_mapping = pageRepository.m_mapping;
    }

    public ReadOnlyDictionary< object, Page > Mapping => new ReadOnlyDictionary< object, Page >( m_mapping );

    public virtual Page this[ object key ] => !m_mapping.ContainsKey( key ) ? null : m_mapping[ key ];

    public void AddMapping( object key, Page page )
    {
      m_mapping.Add( key, page );
    }
  }
}
