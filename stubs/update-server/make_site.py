#!/usr/bin/env python3
"""Stand-in for the update server of OsUpdateTool (010): builds a sample site to serve with
python3's http.server (see README, "Stand-ins").

Each entry of ENTRIES has its folder content/<Name> zipped into os100/<Name>.zip, holding
<Name>/<list> and its files, as OsUpdateTool unpacks it; a folder without an entry is left out.
os100/OsUpdateInfo.xml lists one entry per zip with its SHA-256, and os100/getUpdateUrl.xml points
at that list.

  python3 make_site.py [--url http://127.0.0.1:8010/os100] [--wrong-hash NAME]

--wrong-hash NAME writes a hash for entry NAME that does not match its zip.
"""
import argparse, hashlib, os, zipfile

# Entry name: (list file, needs admin rights). Only the monitor files may be updated by a user.
ENTRIES = {
    'Monitor': ('Os100Monitor.xml', 'false'),
    'OsFreeParameter': ('OsFreeParameterFileList.xml', 'true'),
    'OsBaseParameter': ('OsBaseParameterFileList.xml', 'true'),
    'OsSpecialData': ('OsSpecialDataFileList.xml', 'true'),
}


def sha256(path):
    with open(path, 'rb') as f:
        return hashlib.sha256(f.read()).hexdigest().upper()


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument('--url', default='http://127.0.0.1:8010/os100')
    parser.add_argument('--wrong-hash', default='')
    args = parser.parse_args()

    here = os.path.dirname(os.path.abspath(__file__))
    site = os.path.join(here, 'os100')
    os.makedirs(site, exist_ok=True)

    lines = []
    for name, (listfile, admin) in ENTRIES.items():
        source = os.path.join(here, 'content', name)
        zippath = os.path.join(site, name + '.zip')
        with zipfile.ZipFile(zippath, 'w', zipfile.ZIP_DEFLATED) as z:
            for folder, _, files in sorted(os.walk(source)):
                for file in sorted(files):
                    full = os.path.join(folder, file)
                    z.write(full, os.path.join(name, os.path.relpath(full, source)))
        digest = sha256(zippath)
        if name == args.wrong_hash:
            digest = hashlib.sha256(b'not ' + digest.encode()).hexdigest().upper()
        lines.append(
            f'    <Entry Name="{name}" Key="{name}" Text="{name} files" RelativePath="{name}"'
            f' TargetFileName="{listfile}" UpdateFileListe="{listfile}" IsCompress="true"'
            f' NeedAdminRights="{admin}">\n'
            f'      <WebFileInfo Name="{name}" Text="{name} files" Uri="{args.url}/{name}.zip"'
            f' hash_sha256="{digest}" />\n'
            f'    </Entry>')

    info = os.path.join(site, 'OsUpdateInfo.xml')
    with open(info, 'w') as f:
        f.write('<?xml version="1.0" encoding="utf-8"?>\n<OsUpdateInfo>\n  <Update>\n'
                + '\n'.join(lines) + '\n  </Update>\n</OsUpdateInfo>\n')
    with open(os.path.join(site, 'getUpdateUrl.xml'), 'w') as f:
        f.write('<?xml version="1.0" encoding="utf-8"?>\n<GetUpdateUrl>\n'
                f'  <UpdateUrl Location="{args.url}/OsUpdateInfo.xml" hash_sha256="{sha256(info)}" />\n'
                '</GetUpdateUrl>\n')
    print('site built in', site)


if __name__ == '__main__':
    main()
